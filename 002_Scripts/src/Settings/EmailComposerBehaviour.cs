/*
 * Opens the device's mail composer with a configured recipient, subject and body by building a
 * mailto link.
 */
using Attributes;
using UnityEngine;

namespace Settings
{
    public class EmailComposerBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Require]
        private string _recipientAddress = "support@vendor.example";
        
        [SerializeField]
        [Require]
        private string _subject = "Support Question for Force Band";
        
        [SerializeField]
        [Require]
        private string _body = string.Empty; 

        public void OpenNativeComposer()
        {
            Application.OpenURL( 
                "mailto:" + _recipientAddress
                + "?subject=" + GetEscapeURL(_subject)
                + "&body=" + GetEscapeURL(_body) );
        }

 
        private string GetEscapeURL (string url)
        {
            // EscapeURL encodes spaces as '+', which mail clients can show literally. Replacing
            // them with %20 turns "Hi there" into "Hi%20there". A literal plus in the text is
            // already encoded and is unaffected.
            return WWW.EscapeURL(url).Replace("+","%20");
        }         
    }
}
