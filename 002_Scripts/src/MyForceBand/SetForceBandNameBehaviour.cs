/*
 * Provides a public method that saves any given string, unchecked, as the band name through the
 * name preference manager's cached Instance.
 */
using UnityEngine;
using Settings;

namespace MyForceBand
{
  public class SetForceBandNameBehaviour : MonoBehaviour
  {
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

    public void SetForceBandName(string name)
    {
      // Empty or null names are passed on as given.
      NamePrefManager.MyForceBandName = name;
    }
  }
}
