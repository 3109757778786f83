/*
 * Active condition that calls Evaluate when the saved band name is updated to the name of the
 * connected toy. Updates are ignored while disconnected.
 */
using ConditionsV2;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Settings;

namespace MyForceBand
{
  public class RememberedCurrentForceBandActiveCondition : AbstractActiveCondition
  {
    private readonly IForceBandNamePrefManager _namePrefManager;
    private readonly IConnectionAdapter _connectionAdapter;

    /// <summary>
    /// The adapter is only read, never subscribed, so cleanup touches only the name manager.
    /// </summary>
    public RememberedCurrentForceBandActiveCondition(IForceBandNamePrefManager namePrefManager, IConnectionAdapter connectionAdapter, int resolutionCode = 0) : base(resolutionCode)
    {
      _namePrefManager = namePrefManager;
      _namePrefManager.ForceBandNameUpdated += NamePrefManager_ForceBandNameUpdated;
      _connectionAdapter = connectionAdapter;
    }

    private void NamePrefManager_ForceBandNameUpdated(object sender, ForceBandNameUpdatedEventArgs e)
    {
      // check if current force band is the name updated.
      if (_connectionAdapter.ConnectionState == ConnectionState.Connected)
      {
        // Reached only in the Connected state. For example, saving a name that differs from the
        // connected toy's name leaves the condition unevaluated.
        if (e.Name == _connectionAdapter.ForceBandToy.Name)
        {
          Evaluate();
        }
      }
    }

    protected override void CleanupConditions()
    {
      if (_namePrefManager != null)
      {
        _namePrefManager.ForceBandNameUpdated -= NamePrefManager_ForceBandNameUpdated;
      }
    }
  }
}
