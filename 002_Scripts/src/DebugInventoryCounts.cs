/*
 * Debug overlay drawn with the immediate-mode GUI: it shows the last two holocrons reported by the
 * card getter, unopened and owned counts from the card inventory singleton, and per-rarity counts
 * from the force awareness adapter. Start subscribes to the adapter and the card getter; if the
 * adapter is already initialized the counts are requested at once, otherwise the request waits for
 * its Initialized event. Each event only stores a value in a field, and OnGUI reads those fields
 * every GUI pass, so the display trails the events by at most one repaint. OnDestroy removes the
 * same handlers.
 */
using Connection;
using Connection.Behaviours;
using ForceAwareness;
using StaticData;
using System.Collections.Generic;
using UnityEngine;

public class DebugInventoryCounts : MonoBehaviour
{
    /// <summary>
    /// Optional; when left unassigned, the previous and current holocron labels simply never
    /// appear.
    /// </summary>
    [SerializeField]
    private BandToAppHolocronTransferBehaviour _cardGetter;
    /// <summary>
    /// Receives the old current holocron each time the card getter reports a success or a failure.
    /// </summary>
    private ForceAwarenessCardDefinition _previousHolocron;
    private ForceAwarenessCardDefinition _currentHolocron;
    private CardInventorySingletonBehaviour _inventory;
    private IForceAwarenessAdapter _forceAwarenessAdapter;
    /// <summary>
    /// Per-rarity counts from the last HolocronCountReceived event; null until the first one
    /// arrives.
    /// </summary>
    private Dictionary<Rarity, int> _foundHolocrons;

    /// <summary>
    /// Resolved lazily so the singleton is looked up on first use rather than at construction.
    /// </summary>
    private CardInventorySingletonBehaviour Inventory
    {
        get
        {
            if (_inventory == null)
            {
                _inventory = CardInventorySingletonBehaviour.Instance;
            }
            return _inventory;
        }
    }

    private IForceAwarenessAdapter ForceAwarenessAdapter
    {
        get
        {
            if (_forceAwarenessAdapter == null)
            {
                _forceAwarenessAdapter = ForceBandForceAwarenessAdapterBehaviour.Instance;
            }
            return _forceAwarenessAdapter;
        }
    }

    private void OnGUI()
    {
        if (_previousHolocron != null)
        {
            GUILayout.Label(string.Format("Previous holocron: {0} ({1})", _previousHolocron.Name, _previousHolocron.Id));
        }

        if (_currentHolocron != null)
        {
            GUILayout.Label(string.Format("Current holocron: {0} ({1})", _currentHolocron.Name, _currentHolocron.Id));
        }

        GUILayout.Label(string.Format("Unopened Holocrons: {0}", Inventory.CountUnopenedHolocrons()));
        GUILayout.Label(string.Format("Number of owned holocrons: {0}", Inventory.CountCardsOwned()));

        // This heading is printed whenever an adapter exists, whether or not any counts have been
        // received yet.
        if( ForceAwarenessAdapter != null )
        {
            GUILayout.Label("Force band connected with following holocrons: ");
        }

        // Until the adapter reports counts the overlay shows "No holocrons".
        if(_foundHolocrons != null )
        {
            foreach( KeyValuePair<Rarity, int> pair in _foundHolocrons )
            {
                GUILayout.Label(string.Format("{0}: {1}", pair.Key, pair.Value));
            }
        }
        else
        {
            GUILayout.Label("No holocrons");
        }
    }

    private void Start()
    {
        if( ForceAwarenessAdapter != null )
        {
            ForceAwarenessAdapter.HolocronCountReceived += ForceAwarenessAdapter_HolocronCountReceived;
            // Asking for counts before the adapter is initialized is avoided; the Initialized
            // handler makes the request later instead.
            if (ForceAwarenessAdapter.IsInitialized)
            {
                ForceAwarenessAdapter.CheckForHoloCounts();
            }
            else
            {
                ForceAwarenessAdapter.Initialized += ForceAwarenessAdapter_Initialized;
            }
        }

        if (_cardGetter != null)
        {
            _cardGetter.FoundCard += CardGetter_FoundCard;
            _cardGetter.FailedToGetCard += CardGetter_FailedToGetCard;
        }
    }

    /// <summary>
    /// A failed fetch still shifts the current holocron into previous and leaves current empty.
    /// </summary>
    private void CardGetter_FailedToGetCard(object sender, GetCardFailureEventArgs e)
    {
        _previousHolocron = _currentHolocron;
        _currentHolocron = null;
    }

    private void CardGetter_FoundCard(object sender, FoundCardEventArgs e)
    {
        _previousHolocron = _currentHolocron;
        _currentHolocron = e.Card;
    }

    private void OnDestroy()
    {
        // Checks the cached field, not the property, so an adapter that was never fetched is not
        // looked up just to unsubscribe.
        if( _forceAwarenessAdapter != null )
        {
            ForceAwarenessAdapter.Initialized -= ForceAwarenessAdapter_Initialized;
            ForceAwarenessAdapter.HolocronCountReceived -= ForceAwarenessAdapter_HolocronCountReceived;
        }

        if (_cardGetter != null)
        {
            _cardGetter.FoundCard -= CardGetter_FoundCard;
            _cardGetter.FailedToGetCard -= CardGetter_FailedToGetCard;
        }
    }

    /// <summary>
    /// Removes itself first, so counts are requested only once per initialization.
    /// </summary>
    private void ForceAwarenessAdapter_Initialized(object sender, System.EventArgs e)
    {
        ForceAwarenessAdapter.Initialized -= ForceAwarenessAdapter_Initialized;
        ForceAwarenessAdapter.CheckForHoloCounts();
    }

    private void ForceAwarenessAdapter_HolocronCountReceived(object sender, HolocronCountReceivedEventArgs e)
    {
        _foundHolocrons = e.RarityCounts;
    }


}
