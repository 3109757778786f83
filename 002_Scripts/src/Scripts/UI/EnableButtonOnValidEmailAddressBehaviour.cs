/*
 * Keeps a submit object hidden until the input field holds a string matching an email pattern.
 * Awake hides it, limits typed characters to email characters and listens for value changes; each
 * change shows or hides the object from the regex check.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    public class EnableButtonOnValidEmailAddressBehaviour : MonoBehaviour
    {
        [SerializeField]
        private InputField _inputField;
        [SerializeField]
        private GameObject _submitGameObject;

        private void Awake()
        {
            _submitGameObject.SetActive(false);
            _inputField.characterValidation = InputField.CharacterValidation.EmailAddress; 
            _inputField.onValueChanged.AddListener(ValidateInput);
        }

        private void ValidateInput(string strIn)
        {
            if (_inputField.text == string.Empty)
            {
                _submitGameObject.SetActive(false);
            }
            else
            {
                _submitGameObject.SetActive(IsValidEmail(strIn));
            }
        }

        private bool IsValidEmail(string strIn)
        {
            bool match = Regex.IsMatch(
                 strIn, 
                 @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" + 
                 @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
                 RegexOptions.IgnoreCase);

            return match;
        }
    }
}
