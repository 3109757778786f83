/*
 * A condition that is true when the band reports any holocron rarity with a count above zero, or
 * when the card inventory has unopened holocrons. OnEnable subscribes to the adapter's count event
 * and requests counts. The handler recomputes the band flag from each reply, and OnDisable
 * unsubscribes. Until a reply arrives, checks use the flag's last value and the inventory.
 */
using Connection;
using Connection.Behaviours;
using ForceAwareness;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using StaticData;
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.ForceAwareness { 
  [Category("Sytavan Conditions")]
  public class HasUnOpenedHolocronsConditionTask : ConditionTask
  {
    private bool foundCard = false;
    /// <summary>
    /// Reading this queries the inventory whenever the band flag is false, so it can read true even
    /// right after being set to false.
    /// </summary>
    public bool FoundCard
    {
      get
      {
        return foundCard || Inventory.HasUnopenedHolocrons();
      }
      set
      {
        foundCard = value;
      }
    }

    private IForceAwarenessAdapter _forceAwarenessAdapter;
    private IForceAwarenessAdapter ForceAwarenessAdapter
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

    protected override void OnEnable()
    {
      ForceAwarenessAdapter.HolocronCountReceived += ForceAwarenessAdapter_HolocronCountReceived;
      ForceAwarenessAdapter.CheckForHoloCounts();
    }

    protected override bool OnCheck()
    {
      return FoundCard;
    }

    void ForceAwarenessAdapter_HolocronCountReceived(object sender, global::Connection.HolocronCountReceivedEventArgs e)
    {
      // The flag is cleared first so each reply replaces the earlier answer. Example: counts of 0,
      // 0 and 3 make it true on the third entry.
      FoundCard = false;
      foreach (KeyValuePair<Rarity, int> pair in e.RarityCounts)
      {
        if (pair.Value > 0)
        {
          FoundCard = true;
          break;
        }
      }
    }

    protected override void OnDisable()
    {
      ForceAwarenessAdapter.HolocronCountReceived -= ForceAwarenessAdapter_HolocronCountReceived;
    }
  }
}
