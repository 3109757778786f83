/*
 * Drives one holocron cube through its opening animation. Update watches the animator's base
 * layer, and while the Holocron_Open state plays, it counts time from that state's first frame.
 * Shortly before the clip ends it opens the card once through the injected card getter and raises
 * the static HolocronCubeOpened event. When the clip ends, it destroys the cube. SetCardDef and
 * CardGetter must be set before the opening state is reached.
 */
using Connection;
using Connection.Behaviours;
using DG.Tweening;
using Scripts.ForceAwareness;
using StaticData;

namespace Scripts.ForceAwarenessInventory
{
  using UnityEngine;
  public class HolocronCubeBehaviour : MonoBehaviour
  {
    #region FIELDS

    [Attributes.Require]
    [SerializeField] DecalPerspectiveAlignedMonitorReportedBehaviour _puzzleSolvedReporter;
    [SerializeField] Animator _animator;
    [SerializeField] Transform _effects;
    [SerializeField] DecalGlowModifier _decalGlow;
    [SerializeField] Material _holocronMat;
    private global::ForceAwareness.IGetCards _cardGetter;
    private ForceAwarenessCardDefinition _cardDef;

    bool startRotating = false;

    float _statetimer = 0;
    [SerializeField] float _timeFromEndOfAnimationToShowCard = 1.25f;

    bool opened = false;

    #endregion

    #region EVENTS

    public static event System.EventHandler<HolocronCubeOpenEventArgs> HolocronCubeOpened;

    #endregion

    #region PROPERTIES
    
    public global::ForceAwareness.IGetCards CardGetter
    {
      private get
      {
        return _cardGetter;
      }
      set
      {
        _cardGetter = value;
      }
    }

    #endregion

    #region METHODS

    public void SetCardDef(ForceAwarenessCardDefinition cardDef)
    {
      // A null definition is logged and ignored, so any earlier definition and glow colour are
      // kept.
      if (cardDef != null)
      {
        _cardDef = cardDef;
        _decalGlow.SetMaterialColor(_cardDef.RarityDef.Color);
      }
      else
      {
        Debug.LogError("Setting null card def on HolocronCubeBehaviour!");
      }
    }

    void Start()
    {
      _holocronMat.SetFloat("_DarkenIzer", -.61f);
      if (_effects != null)
      {
        // Detaching makes the effects a root object, so they survive the Destroy(gameObject) in
        // Update, which removes the cube and its children.
        _effects.parent = null;
      }
    }

    void Update()
    {
      AnimatorStateInfo state = _animator.GetCurrentAnimatorStateInfo(0);
      if (state.IsName("Holocron_Open"))
      {
        _statetimer += Time.deltaTime;
        // Example: a 3 s clip with the default 1.25 s offset opens the card once the timer passes
        // 1.75 s, and the cube is destroyed at 3 s. A clip shorter than 1.25 s gives a negative
        // threshold, so the card opens on the first frame in that state.
        if (_statetimer > state.length - _timeFromEndOfAnimationToShowCard && opened == false)
        {
          opened = true;
          OpenHolocron();
        }
        if (_statetimer >= state.length)
        {
          Destroy(gameObject);
        }
      }

      if (Application.isEditor && Input.GetKeyDown(KeyCode.DownArrow))
      {
        Debug.Log("StartReporting");
        // In the editor, the down arrow starts puzzle reporting without the usual trigger.
        _puzzleSolvedReporter.StartReporting();
      }
    }

    void OpenHolocron()
    {
      CardGetter.OpenCard(_cardDef);
      // The event is raised only when there are subscribers and a card definition was set. Its
      // sender is null, so listeners rely on CardDefID.
      if (HolocronCubeOpened != null && _cardDef != null)
      {
        HolocronCubeOpened.Invoke(null, new HolocronCubeOpenEventArgs() { CardDefID = _cardDef.Id });
      }
    }
    #endregion
  }

  public class HolocronCubeOpenEventArgs : System.EventArgs
  {
    public int CardDefID;
  }
}
