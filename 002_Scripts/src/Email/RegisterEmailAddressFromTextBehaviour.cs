/*
 * Passes a UI Text's current string to the email registrar when RegisterEmailAddress is invoked,
 * unchecked and unaltered.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Email
{
    public class RegisterEmailAddressFromTextBehaviour : MonoBehaviour
    {
        [Attributes.Require][SerializeField] private Text _text;
        [Attributes.Require] [SerializeField] private RegisterEmailAddressBehaviour _registerAddressBehaviour;

        public void RegisterEmailAddress()
        {
            _registerAddressBehaviour.RegisterEmailAddress(_text.text);
        }
    }
}
