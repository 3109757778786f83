/*
 * Turns parsed 'b' sistrs into typed BridgeMessages. BridgeMessageFactory looks up the sistr name
 * in a case-insensitive table and wraps the sistr's data dictionary. An unknown name or a non-'b'
 * type is logged through DLog and yields null, so callers must check the result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Sytavan.Debug;

namespace Sytavan
{
  public class BridgeMessage
  {
    #region Nested Types

    public enum BridgeMessageType
    {
      GetBluetoothState,
      GetBuildId,
    }

    #endregion
    #region Properties

    /**
     * The type of BridgeMessage
     */
    public BridgeMessageType Type { get; private set; }

    /**
     * Contains any data that might be associated with this message
     */
    public IDictionary<string, string> Data { get; private set; }

    #endregion
    #region Class Interface

    public BridgeMessage(BridgeMessageType type, IDictionary<string, string> data)
    {
      Type = type;
      Data = data;
    }

    /// <summary>
    /// Renders the data as &lt;key=value;...&gt;, e.g. [BridgeMessage: Type=GetBuildId,
    /// Data=&lt;a=1;b=2;&gt;]. Data must be non-null for the loop to run.
    /// </summary>
    public override string ToString()
    {
      var dataSb = new StringBuilder("<");
      foreach (var datum in Data)
      {
        dataSb.AppendFormat("{0}={1};", datum.Key, datum.Value);
      }
      dataSb.Append(">");

      return string.Format("[BridgeMessage: Type={0}, Data={1}]", Type, dataSb.ToString());
    }

    #endregion
  }

  public class BridgeMessageFactory
  {
    #region Class Members

    private static readonly IDictionary<string, BridgeMessage.BridgeMessageType> BridgeMessageTypesForSistrNames;

    static BridgeMessageFactory()
    {
      // The keys are case-insensitive, so "GetBthState" maps the same way as "getbthstate".
      BridgeMessageTypesForSistrNames = new Dictionary<string, BridgeMessage.BridgeMessageType>(StringComparer.InvariantCultureIgnoreCase)
      { 
        { "getbthstate", BridgeMessage.BridgeMessageType.GetBluetoothState },
        { "getbuildid", BridgeMessage.BridgeMessageType.GetBuildId },
      };
    }

    #endregion
    #region Class Interface

    /**
     * @brief Makes a BridgeMessage from a parsed sistr response.
     *
     * Assumes the type of the parsedSistr will always be 'b'.
     */
    public static BridgeMessage MakeBridgeMessage(SistrFactory.ParsedSistr parsedSistr)
    {
      if (parsedSistr.Type == 'b')
      {
        // Checking before indexing turns an unknown name into a logged error and null, instead of
        // a KeyNotFoundException.
        if (!BridgeMessageTypesForSistrNames.ContainsKey(parsedSistr.Name))
        {
          DLog.Error("Could not make an bridge message, the name is not recognized: " + parsedSistr.Name);
          return null;
        }

        var bridgeMessageType = BridgeMessageTypesForSistrNames[parsedSistr.Name];

        return new BridgeMessage(bridgeMessageType, parsedSistr.DataDictionary);
      }
      else
      {
        DLog.Error("Could not make a bridge message, the type is not recognized: " + parsedSistr.Type);
        return null;
      }
    }

    #endregion
  }
}
