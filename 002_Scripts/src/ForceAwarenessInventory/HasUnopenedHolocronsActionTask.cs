/*
 * An action that decides whether any unopened holocrons exist. On execute it subscribes to the
 * band adapter's holocron count event and requests counts. When the reply arrives, a count above
 * zero for any rarity, or unopened holocrons in the local card inventory, makes the result true.
 * That result is written to the blackboard bool and ends the action with success or failure.
 * OnStop removes the handler.
 */
using Connection;
using Connection.Behaviours;
using ForceAwareness;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using StaticData;
using System.Collections.Generic;
using UnityEngine;

namespace ForceAwarenessInventory
{
  [Category("Sytavan Tasks/Force Awareness")]
  public class HasUnopenedHolocronsActionTask : ActionTask
  {
    public BBParameter<bool> _hasunopenedHolocrons;
    /// <summary>
    /// Each adapter field is filled lazily by its property from the matching singleton on first
    /// use.
    /// </summary>
    private Connection.IForceAwarenessAdapter _forceAwarenessAdapter;
    private Connection.IForceAwarenessAdapter ForceAwarenessAdapter
    {
      get
      {
        if (_forceAwarenessAdapter == null)
        {
          _forceAwarenessAdapter = SingletonBehaviour<ForceBandForceAwarenessAdapterBehaviour>.Instance;
        }
        return _forceAwarenessAdapter;
      }
    }
    private Scripts.Connection.IConnectionAdapter _connectionAdapter;
    private Scripts.Connection.IConnectionAdapter ConnectionAdapter
    {
      get
      {
        if (_connectionAdapter == null)
        {
          _connectionAdapter = SingletonBehaviour<Scripts.Connection.Behaviours.AbstractConnectionAdapterBehaviour>.Instance;
        }
        return _connectionAdapter;
      }
    }

    private CardInventorySingletonBehaviour _inventory;
    private CardInventorySingletonBehaviour Inventory
    {
      get
      {
        if (_inventory == null)
        {
          _inventory = SingletonBehaviour<CardInventorySingletonBehaviour>.Instance;
        }
        return _inventory;
      }
    }

    protected override void OnExecute()
    {
      base.OnExecute();
      // The handler is subscribed before the request, so a reply that arrives at once is not
      // missed.
      ForceAwarenessAdapter.HolocronCountReceived += ForceAwarenessAdapter_HolocronCountReceived;
      ForceAwarenessAdapter.CheckForHoloCounts();
    }

    void ForceAwarenessAdapter_HolocronCountReceived(object sender, Connection.HolocronCountReceivedEventArgs e)
    {
      Debug.Log("HasUnopenedHolocronsActionTask + Holocron count received");

      bool found = false;
      // Example: counts of 0 for one rarity and 2 for another set found on the second entry and
      // stop the loop. All-zero or empty counts leave found false, and the result then rests on
      // the inventory.
      foreach(KeyValuePair<Rarity, int> pair in e.RarityCounts)
      {
        if(pair.Value > 0)
        {
          found = true;
          break;
        }
      }
      // The blackboard value and the action's outcome use the same test. EndAction(false) reports
      // failure when neither the band nor the inventory has unopened holocrons.
      _hasunopenedHolocrons.value = found || InventoryHasUnopenedHolocrons();
      Debug.Log("<color=green> Has UnopenedHolocronsActionTask found " + found + "</color>");
      EndAction(found || InventoryHasUnopenedHolocrons());
    }

    protected override void OnStop()
    {
      base.OnStop();
      // The field is checked, not the property, so a stop before any execution does not fetch the
      // singleton just to unsubscribe.
      if(_forceAwarenessAdapter != null)
      {
        _forceAwarenessAdapter.HolocronCountReceived -= ForceAwarenessAdapter_HolocronCountReceived;
      }
    }

    bool InventoryHasUnopenedHolocrons()
    {
      return Inventory.HasUnopenedHolocrons();
    }
  }
}
