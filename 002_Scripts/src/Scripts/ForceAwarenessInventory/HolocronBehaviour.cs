/*
 * A holocron that spins in place and, when clicked, raises the static HolocronDismissed event with
 * its card definition ID and then destroys its own game object.
 */
using UnityEngine;
using DG.Tweening;

namespace Scripts.ForceAwarenessInventory { 
    public class HolocronBehaviour : MonoBehaviour
    {
        public static event System.EventHandler<HolocronDismissedEventArgs> HolocronDismissed;

        /// <summary>
        /// Stays 0 unless SetCardUID is called before the click.
        /// </summary>
        int _cardDefID = 0;

        public void SetCardUID(int cardDefUD)
        {
            _cardDefID = cardDefUD;
        }

        void Update()
        {
            // Turns 60 degrees per second about its local up axis, so at 30 fps that is 2 degrees
            // per frame.
            transform.Rotate(Vector3.up * 60 * Time.deltaTime);
        }

        private void OnMouseDown()
        {
            if(HolocronDismissed != null)
            {
                // The sender is null, so listeners identify the holocron only by CardDefID.
                HolocronDismissed.Invoke(null, new HolocronDismissedEventArgs() { CardDefID = _cardDefID });
            }

            Destroy(gameObject);
        } 
    }

    public class HolocronDismissedEventArgs : System.EventArgs
    {
        public int CardDefID;
    }
}
