/*
 * Shows a lasting glow on a newly obtained card until the player first touches it. CheckForNewCard
 * records the card ID and decides whether the card glows. If FirstTimeGlowStorageBehaviour already
 * holds a glow flag for the card, the glow turns on. If the card is still marked new in
 * NewCardsStorageBehaviour, it is moved out of the new list into the glow flag and then lit. A
 * CardTouched event from the reporter passed to SetCardTouchedBehaviour clears the flag and hides
 * the glow, so later checks leave it off.
 */
using Attributes;
using Scripts.Effects;
using UnityEngine;
using Settings;
using System.Collections.Generic;

namespace Scripts.ForceAwarenessInventory
{
    public class FirstTimeGlowEffectControllerBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Require]
        GameObject _glowEffect;

        [SerializeField]
        [Require]
        FirstTimeGlowStorageBehaviour _firstTimeGlowStorage;

        [Require]
        [SerializeField]
        NewCardsStorageBehaviour _newCardsStorage;

        [Require]
        [SerializeField]
        AnimateImageAlphaBehaviour _animateAlpha;

        PlayerPrefsAdapter _playerPrefsAdapter;
        PlayerPrefsAdapter PlayerPrefsAdapter
        {
            get
            {
                if (_playerPrefsAdapter == null)
                {
                    _playerPrefsAdapter = new PlayerPrefsAdapter();
                }

                return _playerPrefsAdapter;
            }
        }

        private int _cardID;

        private CardTouchedReportedBehaviour _cardTouchedReporter;

        #region Unity Methods

        private void OnEnable()
        {
            // On re-enable, replays the alpha animation if the glow flag is still set, using the
            // ID from the last CheckForNewCard.
            if (CardShouldGlow(_cardID))
            {
                _animateAlpha.Animate();
            }
        }
        
        #endregion

        #region Public Methods
        public void SetCardTouchedBehaviour(CardTouchedReportedBehaviour cardTouched)
        {
            _cardTouchedReporter = cardTouched;
            _cardTouchedReporter.CardTouched += CardTouched;
        }
        private void CardTouched(object sender, CardTouchedEventArgs e)
        {
            // The flag is cleared before the glow is hidden, so the glow stays off on later checks
            // and re-enables.
            _firstTimeGlowStorage.SetPlayerPrefsKeyWithCardIDPrefix(e.CardID, false);
            TurnOffGlow();
        }

        public void CheckForNewCard(int cardID)
        {
            _cardID = cardID;
            // An existing glow flag wins: a flagged card is lit without touching the new-cards
            // list.
            if (CardShouldGlow(_cardID))
            {
                TurnOnGlow();
            }
            else
            {
                Dictionary<int, bool> newCardsDefIdList = _newCardsStorage.GetNewCardsDefIDListFromPlayerPrefs();
                // The indexer expects _cardID to be a key in the stored dictionary. The new mark
                // is cleared and saved before the glow flag is set, which moves the card from one
                // store to the other. As a result this branch runs once per card until it is
                // marked new again.
                if (newCardsDefIdList[_cardID])
                {
                    newCardsDefIdList[_cardID] = false;
                    _newCardsStorage.SaveNewCardsDefIDsListToPlayerPrefs(newCardsDefIdList);
                    _firstTimeGlowStorage.SetPlayerPrefsKeyWithCardIDPrefix(_cardID, true);
                    TurnOnGlow();
                }
            }
        }
        #endregion 

        #region Private Methods
        private bool CardShouldGlow(int cardID)
        {
            return _firstTimeGlowStorage.GetValue(cardID);
        }

        private void TurnOnGlow()
        {
            _glowEffect.SetActive(true);
        }

        private void TurnOffGlow()
        {
            _glowEffect.SetActive(false);
        }

        private void OnDestroy()
        {
            if (_cardTouchedReporter != null)
            {
                _cardTouchedReporter.CardTouched -= CardTouched;
            }
        }
        #endregion
    }
}
