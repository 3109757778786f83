/*
 * A singleton that talks to the card service. It fetches card definitions with an unauthenticated
 * GET and passes them to the version validator, and it sends authenticated POSTs to identify
 * holocrons and to open a card. The base URL is chosen on every call from the production-build
 * flag, so each request goes to production or staging according to the flag at that moment. Helper
 * singletons are resolved lazily and cached. Results reach the rest of the application through the
 * IdentifiedHolocrons and InventoryUpdated events, which carry card lists.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ForceAwareness;
using StaticData;

namespace WebServices
{
    /// <summary>
    /// Singleton behaviour that manages web requests related to 
    /// user inventory.
    /// </summary>
    public class InventoryWebInterfaceSingletonBehaviour : SingletonBehaviour<InventoryWebInterfaceSingletonBehaviour>
    {
        // URLs for endpoints
        private const string STAGING_URL = "https://cards-staging.api.example/api/v1";
        private const string PRODUCTION_URL = "https://cards.api.example/api/v1";

        /// <summary>
        /// Paths appended to Url. For example, in a production build the definitions request goes
        /// to the production base followed by /holocrons.
        /// </summary>
        private const string STATIC_CARD_DEFS_ENDPOINT = "/holocrons";
        private const string USER_INVENTORY_LISTING_ENDPOINT = "/decks";
        private const string IDENTIFY_HOLOCRONS_ENDPOINT = "/cards/discover";
        private const string OPEN_HOLOCRONS_ENDPOINT = "/cards/open";


        public event EventHandler<CardListEventArgs> IdentifiedHolocrons;
        public event EventHandler<CardListEventArgs> InventoryUpdated;

        /// <summary>
        /// Each lazy getter below caches its singleton after the first non-null lookup. While the
        /// instance is missing, every access looks it up again.
        /// </summary>
        private SytavanAuth _auth;
        private SytavanAuth Auth
        {
            get
            {
                if (_auth == null)
                {
                    _auth = SytavanAuth.Instance;
                }

                return _auth;
            }
        }

        private StaticDataProvider _data;
        private StaticDataProvider Data
        {
            get
            {
                if (_data == null)
                {
                    _data = StaticDataProvider.Instance;
                }

                return _data;
            }
        }

        private StaticDataJsonConverter _json;
        private StaticDataJsonConverter JsonConverter
        {
            get
            {
                if (_json == null)
                {
                    _json = StaticDataJsonConverter.Instance;
                }

                return _json;
            }
        }

        private SytavanWWW _request;
        private SytavanWWW Request
        {
            get
            {
                if (_request == null)
                {
                    _request = SytavanWWW.Instance;
                }

                return _request;
            }
        }

        private CardVersionValidator _versionValidator;
        private CardVersionValidator VersionValidator
        {
            get
            {
                if (_versionValidator == null)
                {
                    _versionValidator = CardVersionValidator.Instance;
                }

                return _versionValidator;
            }
        }
        private string Url
        {
            get
            {
                // Read on every access instead of cached, so a change to the production flag
                // affects the next request.
                if (SytavanProductionStateProvider.Instance.IsProductionBuild)
                {
                    return PRODUCTION_URL;
                }
                else
                {
                    return STAGING_URL;
                }
            }
        }

        #region Get Asynchronously

        public void GetCardDefinitionsAsync()
        {
            StartCoroutine(CR_GetCardDefinitions());
        }

        private IEnumerator CR_GetCardDefinitions()
        {
            string url = Url + STATIC_CARD_DEFS_ENDPOINT;

            // A plain request with no authentication, unlike the POSTs below.
            var www = new WWW(url);

            yield return www;

            // On success, the body is parsed as JSON, converted to definitions keyed by int, and
            // passed to the validator. Nothing is returned or raised as an event here.
            if (string.IsNullOrEmpty(www.error))
            {
                Dictionary<int, ForceAwarenessCardDefinition> cardDefs =
                    JsonConverter.JsonToForceAwarenessCardDefs(JSON.Parse(www.text));

                VersionValidator.ValidateCardDefsFromServer(cardDefs);

            }
            else
            {
                // Failures are only logged and nothing retries.
                Debug.LogError("Failed to get card definitions with error: " + www.error);
            }
        }


        public void UpdateInventoryAsync()
        {
            StartCoroutine(CR_UpdateInventoryRequest());
        }

        private IEnumerator CR_UpdateInventoryRequest()
        {
            Debug.Log("Web Request - Refreshing user inventory.");
            if (InventoryUpdated != null)
            {
                // Raises InventoryUpdated at once with a null card list, so handlers must accept
                // null Cards.
                InventoryUpdated(this, new CardListEventArgs(null));
            }
            yield break;
        }

        public void AppendInventoryAsync()
        {
        }

        #endregion

        #region Post

        /// <summary>
        /// Uses POST to ask the server to identify any new holocrons, 
        /// given previously opened ones.
        /// </summary>
        public void IdentifyHolocronsAsync(Dictionary<Rarity, int> holocrons)
        {
            // Each entry maps a rarity to a count, and the shared converter turns the entries into
            // the JSON body.
            JSONNode parameters = JsonConverter.HolocronRaritiesToJson(holocrons);

            string url = Url + IDENTIFY_HOLOCRONS_ENDPOINT;

            // IdentifyHolocronsSuccess is passed as the callback. It converts the response text to
            // cards and raises IdentifiedHolocrons.
            Request.AuthenticatedPOST(url, parameters, IdentifyHolocronsSuccess);
        }

        private void IdentifyHolocronsSuccess(WWW www)
        {
            string validResponse = www.text;

            Debug.Log("Got identify holocron response " + validResponse);

            List<ICard> cards = JsonConverter.WebJsonToInventoryCards(validResponse);

            // Notify the application
            if (IdentifiedHolocrons != null)
            {
                IdentifiedHolocrons(this, new CardListEventArgs(cards));
            }
        }

        public void OpenCardAsync(int cardId)
        {
            List<int> cards = new List<int>();
            // The single id goes into a one-element list because the converter takes a list.
            cards.Add(cardId);

            JSONNode parameters = JsonConverter.CardsIdsToJson(cards);

            string url = Url + OPEN_HOLOCRONS_ENDPOINT;

            // No callback is passed, so this class neither reads the response nor raises an event
            // for it.
            Request.AuthenticatedPOST(url, parameters, null);
        }
        #endregion
    }

    #region Event Args

    /// <summary>
    /// Cards may be null, because the inventory update raises this event with no list.
    /// </summary>
    public class CardListEventArgs : EventArgs
    {
        public List<ICard> Cards;

        public CardListEventArgs(List<ICard> cards)
        {
            Cards = cards;
        }
    }

    /// <summary>
    /// Pairs an identified card with the rarity to decrement; nothing in this class raises it.
    /// </summary>
    public class CardIdentifiedEventArgs : EventArgs
    {
        public ICard _identifiedCard;
        public Rarity _rarityToDecrement;

        public CardIdentifiedEventArgs(ICard identifiedCard, Rarity rarityToDecrement)
        {
            _identifiedCard = identifiedCard;
            _rarityToDecrement = rarityToDecrement;
        }
    }
    #endregion
}
