/*
 * Saves the required input field's current text as the band name, then raises NameSet to tell
 * listeners the save happened.
 */
using Attributes;
using Settings;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MyForceBand
{
	public class SetForceBandNameFromTextInputBehaviour : MonoBehaviour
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

		public event EventHandler<EventArgs> NameSet;

    /// <summary>
    /// Logs and saves whatever the field holds, including empty text. NameSet fires only after the
    /// assignment has returned.
    /// </summary>
    public void SetForceBandName()
    {
      Debug.Log("SetForceBandNameFromTextInputBehaviour + Setting force band name: " + _inputField.text);
      NamePrefManager.MyForceBandName = _inputField.text;

			SendNameSetEvent();
    }

		private void SendNameSetEvent()
		{
			if (NameSet != null)
			{
				NameSet(this, EventArgs.Empty);
			}
		}
	}

}
