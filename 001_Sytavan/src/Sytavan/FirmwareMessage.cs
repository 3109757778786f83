/*
 * Turns parsed 'f' sistrs into typed FirmwareMessages for FirmwareUpdater. The factory maps the
 * names firmwareprogress, firmwarestatus and firmwarestate, case-insensitively, to a message type
 * and wraps the sistr data. Any other name, or a type other than 'f', is logged and returns null.
 */
using System;
using System.Collections.Generic;
using Sytavan.Debug;

namespace Sytavan
{
  /// <summary>
  /// Data holds the raw string values, such as progress or status, which FirmwareUpdater parses.
  /// </summary>
  public class FirmwareMessage
  {
    #region Nested Types

    public enum FirmwareMessageType
    {
      FirmwareStatus,
      FirmwareProgress,
      FirmwareState,
    }

    #endregion
    #region Properties

    /**
     * The type of firmware message.
     */
    public FirmwareMessageType Type { get; private set; }

    /**
     * Contains any data that might be associated with the firmware message.
     */
    public IDictionary<string, string> Data { get; private set; }

    #endregion
    #region Class Interface

    public FirmwareMessage(FirmwareMessageType type, IDictionary<string, string> data)
    {
      Type = type;
      Data = data;
    }

    #endregion
  }

  /// <summary>
  /// Internal, so only code in this assembly builds firmware messages.
  /// </summary>
  internal static class FirmwareMessageFactory
  {
    #region Class Members

    private static readonly IDictionary<string, FirmwareMessage.FirmwareMessageType> FirmwareMessageTypesForSistrNames;

    static FirmwareMessageFactory()
    {
      FirmwareMessageTypesForSistrNames = new Dictionary<string, FirmwareMessage.FirmwareMessageType>(StringComparer.InvariantCultureIgnoreCase)
      {
        { "firmwareprogress", FirmwareMessage.FirmwareMessageType.FirmwareProgress },
        { "firmwarestatus", FirmwareMessage.FirmwareMessageType.FirmwareStatus },
        { "firmwarestate", FirmwareMessage.FirmwareMessageType.FirmwareState },
      };
    }

    #endregion
    #region Class Interface

    public static FirmwareMessage MakeFirmwareMessage(SistrFactory.ParsedSistr parsedSistr)
    {
      if (parsedSistr.Type == 'f')
      {
        // Checking before indexing makes an unknown name log an error rather than throw
        // KeyNotFoundException.
        if (!FirmwareMessageTypesForSistrNames.ContainsKey(parsedSistr.Name))
        {
          DLog.Error("Could not make a firmware message, the name is not recognized: " + parsedSistr.Name);
          return null;
        }

        var firmwareMessageType = FirmwareMessageTypesForSistrNames[parsedSistr.Name];

        return new FirmwareMessage(firmwareMessageType, parsedSistr.DataDictionary);
      }
      else
      {
        DLog.Error("Could not make a firmware message, the type is not recognized: " + parsedSistr.Type);
        return null;
      }
    }

    #endregion
  }
}
