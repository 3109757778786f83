/*
 * Keeps one CoreApp GameObject referenced in a static field shared by every instance. On the first
 * Awake it uses the serialized default, then an object named CoreApp in the scene, and otherwise a
 * new instance of the prefab. Later Awakes see that the field is already set and do nothing.
 */
using UnityEngine;

namespace Utilities
{
    public class AutoLoadCoreAppBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Attributes.Require]
        GameObject _coreAppPrefab;

        [SerializeField]
        GameObject _defaultCoreApp;

        static GameObject _coreAppInstance;

        void Awake()
        {
            // Unity's null check also treats a destroyed object as null, so a destroyed CoreApp
            // leads to a new lookup.
            if( _coreAppInstance == null )
            {
                if( _defaultCoreApp != null )
                {
                    Debug.Log("Initializing with default CoreApp");
                    _coreAppInstance = _defaultCoreApp;
                }
                else
                {   
                    Debug.Log("No default CoreApp found, searching the scene.");
                    _coreAppInstance = GameObject.Find("CoreApp");

                    if( _coreAppInstance == null )
                    {
                        Debug.Log("Unable to find CoreApp in the scene, creating new CoreApp.");   
                        _coreAppInstance = (GameObject)
                              Instantiate(_coreAppPrefab);
                        // Renaming removes the "(Clone)" suffix that Instantiate adds, so later
                        // lookups by the name CoreApp find it.
                        _coreAppInstance.name = "CoreApp";
                    }
                    else
                    {
                        Debug.Log("Using CoreApp found in the scene.");
                    }
                    
                }
            }
        }
    }
}
