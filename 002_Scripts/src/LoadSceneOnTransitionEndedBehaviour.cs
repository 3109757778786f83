/*
 * A button click starts the transition through the base class, and when the transition finishes
 * the scene with the configured name is loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadSceneOnTransitionEndedBehaviour : AbstractTransitionStarterBehaviour
{
  [SerializeField] private Button _button;
  [SerializeField] private string _sceneName;

  private void Awake()
  {
    _button.onClick.AddListener( SendTransiitonStartEvent );
  }

  public override void OnTransitionFinished()
  {
    SceneManager.LoadScene( _sceneName );
  }
}
