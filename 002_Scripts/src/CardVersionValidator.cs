using StaticData;
using System.Collections.Generic;

/// <summary>
/// Lazily created singleton that flags when server card data names collections this app does not
/// have.
/// </summary>
public class CardVersionValidator
{
    static CardVersionValidator _instance;
    
    private CardVersionValidator()
    {
        IsAppOutOfDate = false;
    }

    public static CardVersionValidator Instance
    {
        get
        {
            if ( _instance == null )
            {
                _instance = new CardVersionValidator();
            }
            return _instance;
        }
    }

    /// <summary>
    /// This property is set by calling ValidateCardDefsFromServer
    /// </summary>
    public bool IsAppOutOfDate { get; private set; }

    /// <summary>
    /// Verifies that the card defs received from the server are valid for this app
    /// i.e. are the collections and cards in the defs present in the local StaticData.
    /// </summary>
    public void ValidateCardDefsFromServer( Dictionary<int, ForceAwarenessCardDefinition> cards )
    {
        // Once out of date, the flag stays set and later calls skip the check.
        if (!IsAppOutOfDate)
        {
            Dictionary<int, ForceAwarenessCollectionDefinition> collections = StaticDataProvider.Instance.ForceAwarenessCollectionDefinitions;
            foreach (ForceAwarenessCardDefinition card in cards.Values)
            {
                // A single card with an unknown collection id marks the whole app out of date.
                if (!collections.ContainsKey(card.CollectionId))
                {
                    IsAppOutOfDate = true;
                    UnityEngine.Debug.Log("App cards are out of date");
                    return;
                }
            }
            UnityEngine.Debug.Log("App cards are current");
        }
    }
}
