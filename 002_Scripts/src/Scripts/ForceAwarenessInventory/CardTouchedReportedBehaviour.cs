/*
 * Reports touches on a card. SetID stores the card's ID, and OnTouched raises CardTouched with
 * that ID, which is 0 if SetID was never called. Nothing is raised when there are no subscribers.
 */
using System;
using Assets.Scripts.UI;
using UnityEngine;

namespace Scripts.ForceAwarenessInventory
{
    public class CardTouchedReportedBehaviour : MonitorReportedBehaviour
    {
        private int _id;

        public event EventHandler<CardTouchedEventArgs> CardTouched;
        
        public void SetID(int id)
        {
            _id = id;
        }

        public void OnTouched()
        {
            if (CardTouched != null)
            {
                CardTouched(this, new CardTouchedEventArgs { CardID = _id });
            }
        }
    }

    public class CardTouchedEventArgs : EventArgs
    {
        public int CardID;
    }
}
