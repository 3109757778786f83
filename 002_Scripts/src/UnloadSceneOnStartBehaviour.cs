/*
 * Unloads the scene named in the inspector once, when this component starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UnloadSceneOnStartBehaviour : MonoBehaviour
{
    [SerializeField]
    private string _sceneName;

    private void Start()
    {
        SceneManager.UnloadScene(_sceneName);
    }
}
