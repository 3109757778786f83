/*
 * Shows one of two button groups, main menu or back, according to Direction, and hides both for
 * None. Setting Direction performs the switch at once, and choosing MainMenu also clears the
 * Android back stack. Instantiate builds the component from a prefab under a parent and sets its
 * Direction in one step.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;

public class FlowControlBehaviour : MonoBehaviour
{
    public enum FlowDirection
    {
        None,
        MainMenu,
        Back
    }

    [SerializeField] private FlowDirection _type;

    [SerializeField] private GameObject _mainMenuGroup;
    [SerializeField] private GameObject _backButtonGroup;

    [SerializeField] System.Collections.Generic.List<AbstractTransitionStarterBehaviour> _transitions;

    private ILabeledActionListenable _backStack;

    public static FlowControlBehaviour Instantiate(FlowDirection type, GameObject prefab, Transform parent)
    {
        var instance = GameObject.Instantiate(prefab);
        var flow = instance.GetComponent<FlowControlBehaviour>();
        // Assigning transform.parent keeps the instance's world position rather than its local
        // one.
        instance.transform.parent = parent;

        flow.Direction = type;

        return flow;
    }

    private ILabeledActionListenable BackStack
    {
        get
        {
            // Resolved on first use from the AndroidBackStackBehaviour singleton, then cached for
            // later calls.
            if (_backStack == null) {
                _backStack = SingletonBehaviour<AndroidBackStackBehaviour>.Instance;
            }            
            return _backStack;
        }
    }

    public FlowDirection Direction
    {
        get { return _type; }
        // The switch runs on every assignment, even when the value is unchanged, so MainMenu
        // clears the back stack again each time.
        set {
            _type = value;
            switch(_type)
            {
                case FlowDirection.None:
                    HideAll();
                    break;
                case FlowDirection.MainMenu:
                    ShowMainMenuButtonGroup();
                    break;
                case FlowDirection.Back:
                    ShowBackButtonGroup();
                    break;
            }
        }
    }

    public void OverrideTransitionSound(Scripts.SoundEffects.BankedAudioSourceBehaviour transitionSound)
    {
        // Every listed transition starter gets the same sound object.
        for (int i = 0; i < _transitions.Count; i++)
        {
            _transitions[i].TransitionSound = transitionSound;
        }
    }

    private void ShowBackButtonGroup()
    {
        // Hiding both groups first means only one group is ever left active.
        HideAll();
        _backButtonGroup.SetActive(true);
    }

    private void ShowMainMenuButtonGroup()
    {
        HideAll();
        BackStack.ClearStack();
        _mainMenuGroup.SetActive(true);
    }

    private void HideAll()
    {
        _mainMenuGroup.SetActive(false);
        _backButtonGroup.SetActive(false);
    }
}
