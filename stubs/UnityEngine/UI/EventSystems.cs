// Stand-in for the engine's UnityEngine.EventSystems: UIBehaviour, the handler interfaces, the event
// data, EventSystem and ExecuteEvents. There is no input module or raycaster: a test (or the host)
// acts as the user by sending events to an object with ExecuteEvents, which finds and calls the
// handlers on its components as the engine does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the engine's UI components: the messages are virtual so controls can override them.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public abstract class AbstractEventData
    {
        protected bool m_Used;

        public virtual bool used
        {
            get { return m_Used; }
        }

        public virtual void Use()
        {
            m_Used = true;
        }

        public virtual void Reset()
        {
            m_Used = false;
        }
    }

    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem _eventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            _eventSystem = eventSystem;
        }

        /// <summary>The object the event system has selected.</summary>
        public GameObject selectedObject
        {
            get { return _eventSystem == null ? null : _eventSystem.currentSelectedGameObject; }
            set
            {
                if (_eventSystem != null)
                {
                    _eventSystem.SetSelectedGameObject(value, this);
                }
            }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            eligibleForClick = false;
            pointerId = -1;
            position = Vector2.zero;
            delta = Vector2.zero;
            pressPosition = Vector2.zero;
            clickTime = 0f;
            clickCount = 0;
            button = InputButton.Left;
        }

        public GameObject pointerEnter { get; set; }

        public GameObject lastPress { get; private set; }

        public GameObject rawPointerPress { get; set; }

        public GameObject pointerDrag { get; set; }

        public bool eligibleForClick { get; set; }

        public int pointerId { get; set; }

        /// <summary>Screen position in pixels, origin at the bottom left.</summary>
        public Vector2 position { get; set; }

        /// <summary>Movement since the last event.</summary>
        public Vector2 delta { get; set; }

        public Vector2 pressPosition { get; set; }

        public float clickTime { get; set; }

        public int clickCount { get; set; }

        public bool dragging { get; set; }

        public InputButton button { get; set; }

        /// <summary>
        /// The camera that sees the pressed object; null for an overlay canvas. The engine takes it
        /// from its raycaster. There are none here, so whoever sends the event sets it.
        /// </summary>
        public Camera pressEventCamera { get; set; }

        /// <summary>The camera that sees the object under the pointer; set like pressEventCamera.</summary>
        public Camera enterEventCamera { get; set; }

        /// <summary>Setting a new pressed object remembers the old one as lastPress.</summary>
        public GameObject pointerPress
        {
            get { return _pointerPress; }
            set
            {
                if (_pointerPress == value)
                {
                    return;
                }

                lastPress = _pointerPress;
                _pointerPress = value;
            }
        }

        public bool IsPointerMoving()
        {
            return delta.sqrMagnitude > 0f;
        }

        private GameObject _pointerPress;
    }

    /// <summary>
    /// The scene's event system. The first one enabled is current; when it is disabled the next
    /// enabled one takes over.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> Systems = new List<EventSystem>();

        [NonSerialized]
        private GameObject _currentSelected;

        [NonSerialized]
        private bool _selectionGuard;

        public static EventSystem current
        {
            get { return Systems.Count > 0 ? Systems[0] : null; }
            set
            {
                var index = Systems.IndexOf(value);
                if (index >= 0)
                {
                    Systems.RemoveAt(index);
                    Systems.Insert(0, value);
                }
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return _currentSelected; }
        }

        public bool alreadySelecting
        {
            get { return _selectionGuard; }
        }

        /// <summary>Sends OnDeselect to the old selection and OnSelect to the new one.</summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (_selectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }

            _selectionGuard = true;
            if (selected == _currentSelected)
            {
                _selectionGuard = false;
                return;
            }

            ExecuteEvents.Execute(_currentSelected, pointer, ExecuteEvents.deselectHandler);
            _currentSelected = selected;
            ExecuteEvents.Execute(_currentSelected, pointer, ExecuteEvents.selectHandler);
            _selectionGuard = false;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Systems.Add(this);
        }

        protected override void OnDisable()
        {
            Systems.Remove(this);
            base.OnDisable();
        }
    }

    /// <summary>Sends an event to the handlers on an object's components.</summary>
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        private static readonly EventFunction<IPointerEnterHandler> PointerEnter = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
        private static readonly EventFunction<IPointerExitHandler> PointerExit = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
        private static readonly EventFunction<IPointerDownHandler> PointerDown = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
        private static readonly EventFunction<IPointerUpHandler> PointerUp = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
        private static readonly EventFunction<IPointerClickHandler> PointerClick = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
        private static readonly EventFunction<IBeginDragHandler> BeginDrag = (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d));
        private static readonly EventFunction<IDragHandler> Drag = (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d));
        private static readonly EventFunction<IEndDragHandler> EndDrag = (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d));
        private static readonly EventFunction<ISelectHandler> Select = (h, d) => h.OnSelect(d);
        private static readonly EventFunction<IDeselectHandler> Deselect = (h, d) => h.OnDeselect(d);

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler
        {
            get { return PointerEnter; }
        }

        public static EventFunction<IPointerExitHandler> pointerExitHandler
        {
            get { return PointerExit; }
        }

        public static EventFunction<IPointerDownHandler> pointerDownHandler
        {
            get { return PointerDown; }
        }

        public static EventFunction<IPointerUpHandler> pointerUpHandler
        {
            get { return PointerUp; }
        }

        public static EventFunction<IPointerClickHandler> pointerClickHandler
        {
            get { return PointerClick; }
        }

        public static EventFunction<IBeginDragHandler> beginDragHandler
        {
            get { return BeginDrag; }
        }

        public static EventFunction<IDragHandler> dragHandler
        {
            get { return Drag; }
        }

        public static EventFunction<IEndDragHandler> endDragHandler
        {
            get { return EndDrag; }
        }

        public static EventFunction<ISelectHandler> selectHandler
        {
            get { return Select; }
        }

        public static EventFunction<IDeselectHandler> deselectHandler
        {
            get { return Deselect; }
        }

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            var typed = data as T;
            if (typed == null)
            {
                throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data == null ? "null" : data.GetType().ToString(), typeof(T)));
            }

            return typed;
        }

        /// <summary>
        /// Calls the function on every component of the target that implements T and is an active,
        /// enabled behaviour (or not a behaviour). An exception in a handler is logged and the rest
        /// still run. True when there was at least one handler.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = GetHandlers<T>(target);
            foreach (var handler in handlers)
            {
                try
                {
                    functor(handler, eventData);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }

            return handlers.Count > 0;
        }

        /// <summary>Sends the event to the first object, from root up through its parents, that handles it.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (var current = root == null ? null : root.transform; current != null; current = current.parent)
            {
                if (Execute(current.gameObject, eventData, callbackFunction))
                {
                    return current.gameObject;
                }

                if (eventData != null && eventData.used)
                {
                    break;
                }
            }

            return null;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            return GetHandlers<T>(go).Count > 0;
        }

        /// <summary>The first object, from root up through its parents, that can handle the event.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var current = root == null ? null : root.transform; current != null; current = current.parent)
            {
                if (CanHandleEvent<T>(current.gameObject))
                {
                    return current.gameObject;
                }
            }

            return null;
        }

        private static List<T> GetHandlers<T>(GameObject target) where T : IEventSystemHandler
        {
            var handlers = new List<T>();
            if (target == null || !target.activeInHierarchy)
            {
                return handlers;
            }

            foreach (var component in target.GetComponents<Component>().OfType<T>())
            {
                var behaviour = component as Behaviour;
                if (behaviour == null || behaviour.isActiveAndEnabled)
                {
                    handlers.Add(component);
                }
            }

            return handlers;
        }
    }
}
