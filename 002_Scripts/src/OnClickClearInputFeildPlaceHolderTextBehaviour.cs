/*
 * On a pointer click, empties the text of the referenced placeholder Text component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OnClickClearInputFeildPlaceHolderTextBehaviour : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private Text _inputPlaceHolderText;

    public void OnPointerClick(PointerEventData eventData)
    {
        _inputPlaceHolderText.text = string.Empty;
    }
}
