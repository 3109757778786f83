/*
 * Stores the text of the required input field as the band nickname whenever editing ends,
 * listening from Awake until OnDestroy.
 */
using UnityEngine;
using Settings;
using UnityEngine.UI;
using Attributes;

namespace MyForceBand
{
  public class SetForceBandNickNameOnEndEditBehaviour : MonoBehaviour
  {
    [SerializeField, Require] private InputField _inputField;
    private IForceBandNamePrefManager _namePrefManager;

    private IForceBandNamePrefManager NamePrefManager
    {
      get
      {
        if (_namePrefManager == null)
        {
          _namePrefManager = MyForceBandNamePrefManagerBehaviour.Instance;
        }

        return _namePrefManager;
      }
    }

    private void Awake()
    {
      _inputField.onEndEdit.AddListener(HandleEndEdit);
    }

    private void HandleEndEdit(string nickName)
    {
      // Null or empty input is ignored, so clearing the field keeps the previous nickname.
      if (!string.IsNullOrEmpty(nickName))
      {
        NamePrefManager.MyForceBandNickName = nickName;
      }
    }

    private void OnDestroy()
    {
      // Unity's null check skips removal if the field is already destroyed.
      if (_inputField != null)
      {
        _inputField.onEndEdit.RemoveListener(HandleEndEdit);
      }
    }
  }
}
