// Stand-in for the engine's Canvas, CanvasGroup, CanvasRenderer, RenderMode and ICanvasRaycastFilter
// (namespace UnityEngine) and for CanvasScaler (UnityEngine.UI). Nothing is drawn: a root canvas in
// screen space sizes and places its RectTransform to fill the screen, as the engine does.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    /// <summary>Lets a component accept or refuse a raycast at a screen point.</summary>
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    /// <summary>
    /// A root canvas that is not in world space takes the screen's size divided by scaleFactor, sits
    /// at the screen's centre and is scaled by scaleFactor, so one unit of its children is one
    /// reference pixel. That is redone when it is enabled, when scaleFactor changes and every frame.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        private RenderMode _renderMode = RenderMode.ScreenSpaceOverlay;
        private float _scaleFactor = 1f;

        public RenderMode renderMode
        {
            get { return _renderMode; }
            set
            {
                _renderMode = value;
                DriveRootRect();
            }
        }

        public Camera worldCamera { get; set; }

        public int sortingOrder { get; set; }

        /// <summary>Only a root canvas in screen space takes a scale factor; others keep 1.</summary>
        public float scaleFactor
        {
            get { return _scaleFactor; }
            set
            {
                if (!isRootCanvas || _renderMode == RenderMode.WorldSpace || value <= 0f)
                {
                    return;
                }

                _scaleFactor = value;
                DriveRootRect();
            }
        }

        public float referencePixelsPerUnit { get; set; }

        public bool isRootCanvas
        {
            get
            {
                for (var current = transform.parent; current != null; current = current.parent)
                {
                    var canvas = current.GetComponent<Canvas>();
                    if (canvas != null && canvas.enabled)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public Canvas rootCanvas
        {
            get
            {
                var root = this;
                for (var current = transform.parent; current != null; current = current.parent)
                {
                    var canvas = current.GetComponent<Canvas>();
                    if (canvas != null && canvas.enabled)
                    {
                        root = canvas;
                    }
                }

                return root;
            }
        }

        private Canvas()
        {
            referencePixelsPerUnit = 100f;
        }

        private void OnEnable()
        {
            DriveRootRect();
        }

        private void LateUpdate()
        {
            DriveRootRect();
        }

        private void DriveRootRect()
        {
            var rectTransform = transform as RectTransform;
            if (rectTransform == null || !isActiveAndEnabled || !isRootCanvas || _renderMode == RenderMode.WorldSpace)
            {
                return;
            }

            var size = new Vector2(Screen.width / _scaleFactor, Screen.height / _scaleFactor);
            var corner = new Vector2(0f, 0f);
            var centre = new Vector2(0.5f, 0.5f);
            if (rectTransform.anchorMin != corner || rectTransform.anchorMax != corner)
            {
                rectTransform.anchorMin = corner;
                rectTransform.anchorMax = corner;
            }

            if (rectTransform.pivot != centre)
            {
                rectTransform.pivot = centre;
            }

            if (rectTransform.sizeDelta != size)
            {
                rectTransform.sizeDelta = size;
            }

            rectTransform.localPosition = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            rectTransform.localRotation = Quaternion.identity;
            rectTransform.localScale = new Vector3(_scaleFactor, _scaleFactor, _scaleFactor);
        }
    }

    /// <summary>
    /// Fades and blocks a whole branch: Selectables below a group whose interactable is false are
    /// not interactable; a group with ignoreParentGroups stops the search upwards.
    /// </summary>
    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        private CanvasGroup()
        {
            alpha = 1f;
            interactable = true;
            blocksRaycasts = true;
        }

        public float alpha { get; set; }

        public bool interactable { get; set; }

        public bool blocksRaycasts { get; set; }

        public bool ignoreParentGroups { get; set; }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return blocksRaycasts;
        }
    }

    /// <summary>Holds the colour the renderer multiplies a graphic by (the target of cross fades).</summary>
    public sealed class CanvasRenderer : Component
    {
        private Color _color = Color.white;

        private CanvasRenderer()
        {
        }

        public Color GetColor()
        {
            return _color;
        }

        public void SetColor(Color color)
        {
            _color = color;
        }

        public float GetAlpha()
        {
            return _color.a;
        }

        public void SetAlpha(float alpha)
        {
            _color.a = alpha;
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Sets its canvas's scale factor every frame (and when enabled); when disabled the factor goes
    /// back to 1. With ScaleWithScreenSize the factor follows the screen against the reference
    /// resolution: MatchWidthOrHeight blends the width and height ratios on a log scale by
    /// matchWidthOrHeight, Expand takes the smaller ratio and Shrink the larger.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize = 0,
            ScaleWithScreenSize = 1,
            ConstantPhysicalSize = 2
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
            Shrink = 2
        }

        [SerializeField]
        private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;

        [SerializeField]
        private float m_ScaleFactor = 1f;

        [SerializeField]
        private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

        [SerializeField]
        private ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;

        [SerializeField]
        private float m_MatchWidthOrHeight;

        [NonSerialized]
        private Canvas _canvas;

        protected CanvasScaler()
        {
        }

        public ScaleMode uiScaleMode
        {
            get { return m_UiScaleMode; }
            set { m_UiScaleMode = value; }
        }

        /// <summary>The factor used with ConstantPixelSize.</summary>
        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = Mathf.Max(0.01f, value); }
        }

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }

        public ScreenMatchMode screenMatchMode
        {
            get { return m_ScreenMatchMode; }
            set { m_ScreenMatchMode = value; }
        }

        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _canvas = GetComponent<Canvas>();
            Handle();
        }

        protected override void OnDisable()
        {
            if (_canvas != null)
            {
                _canvas.scaleFactor = 1f;
            }

            base.OnDisable();
        }

        protected virtual void Update()
        {
            Handle();
        }

        protected virtual void Handle()
        {
            if (_canvas == null || !_canvas.isRootCanvas || _canvas.renderMode == RenderMode.WorldSpace)
            {
                return;
            }

            _canvas.scaleFactor = m_UiScaleMode == ScaleMode.ScaleWithScreenSize ? ScreenSizeFactor() : m_UiScaleMode == ScaleMode.ConstantPixelSize ? m_ScaleFactor : 1f;
        }

        private float ScreenSizeFactor()
        {
            if (m_ReferenceResolution.x <= 0f || m_ReferenceResolution.y <= 0f || Screen.width <= 0 || Screen.height <= 0)
            {
                return 1f;
            }

            var widthRatio = Screen.width / m_ReferenceResolution.x;
            var heightRatio = Screen.height / m_ReferenceResolution.y;
            switch (m_ScreenMatchMode)
            {
                case ScreenMatchMode.Expand:
                    return Mathf.Min(widthRatio, heightRatio);
                case ScreenMatchMode.Shrink:
                    return Mathf.Max(widthRatio, heightRatio);
                default:
                    var logWidth = Math.Log(widthRatio, 2);
                    var logHeight = Math.Log(heightRatio, 2);
                    return (float)Math.Pow(2, logWidth + (logHeight - logWidth) * m_MatchWidthOrHeight);
            }
        }
    }
}
