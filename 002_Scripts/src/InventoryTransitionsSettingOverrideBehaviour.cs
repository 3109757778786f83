/*
 * Reacts to the hex grid's categories-injected event by rebuilding the in and out scale curves
 * around the reported scale value and pushing them, with this component's gradients and durations,
 * into the controller. It acts only when the controller does not read the singleton settings, and
 * it starts the transition in itself when the controller won't play on Start.
 */
using UnityEngine;
using ForceAwarenessInventory;

public class InventoryTransitionsSettingOverrideBehaviour : MonoBehaviour
{
  [SerializeField]
  private TransitionControlerBehaviour _controler;

  [SerializeField] private float _delayBetweenAnimationStarts;
  [SerializeField] private Gradient _transitionInGradient;
  [SerializeField] private AnimationCurve _transitionInCurve;
  [SerializeField] private float _transitionInAnimationDuration;
  [SerializeField] private Gradient _transitionOutGradient;
  [SerializeField] private AnimationCurve _transitionOutCurve;
  [SerializeField] private float _transitionOutAnimationDuration;
  [SerializeField] private CategoryHexGridLayoutManagerBehaviour _hexGrid;

  private void Awake()
  {
    _hexGrid.CategoriesInjectedIntoScrollView += HexGrid_CategoriesInjectedIntoScrollView;
  }

  private void HexGrid_CategoriesInjectedIntoScrollView(object sender, CategoriesInjectedIntoScrollViewEventArgs e)
  {
    if (!_controler.GetSettingsFromSingelton)
    {


      GenrateNewInCurve(e.ScaleValue);
      GenerateNewOutCurve(e.ScaleValue);

      _controler.TransitionInAnimationDuration = _transitionInAnimationDuration;
      _controler.TransitionOutAnimationDuration = _transitionOutAnimationDuration;
      _controler.TransitionInCurve = _transitionInCurve;
      _controler.TransitionOutCurve = _transitionOutCurve;
      _controler.TransitionInGradient = _transitionInGradient;
      _controler.TransitionOutGradient = _transitionOutGradient;
      if (!_controler.PlayOnStart)
      {
        _controler.InitializeTransitions(true);
      }
    }
  }

  /// <summary>
  /// Builds two keys at times 0 and 1: key 0 keeps the current first value and key 1 becomes
  /// newValue. A first value of 0 with scale 0.8 gives a 0 to 0.8 ramp, and key 0 survives repeated
  /// calls.
  /// </summary>
  private void GenrateNewInCurve(float newValue)
  {
    Keyframe[] keyframes = new Keyframe[2];

    for(int i = 0; i < keyframes.Length; i++)
    {
      if(i == 1)
      {
        keyframes[i] = new Keyframe(i, newValue);
      }
      else
      {
        keyframes[i] = new Keyframe(i, _transitionInCurve.keys[0].value);
      }
    }
    _transitionInCurve = new AnimationCurve(keyframes);
  }

  /// <summary>
  /// Key 0 becomes newValue and key 1 keeps the current second value, so the curve needs two keys.
  /// Scale 0.8 with an end value of 0 gives a 0.8 to 0 ramp.
  /// </summary>
  private void GenerateNewOutCurve(float newValue)
  {
    Keyframe[] keyframes = new Keyframe[2];

    for (int i = 0; i < keyframes.Length; i++)
    {
      if (i == 1)
      {
        keyframes[i] = new Keyframe(i, _transitionOutCurve.keys[1].value);
      }
      else
      {
        keyframes[i] = new Keyframe(i, newValue);
      }
    }
    _transitionOutCurve = new AnimationCurve(keyframes);
  }

  private void OnDestroy()
  {
    if (_hexGrid != null)
    {
      _hexGrid.CategoriesInjectedIntoScrollView -= HexGrid_CategoriesInjectedIntoScrollView;
    }
  }
}
