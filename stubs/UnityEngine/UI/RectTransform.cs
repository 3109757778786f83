// Stand-in for the engine's RectTransform and RectTransformUtility (namespace UnityEngine): a
// Transform that also keeps anchors, pivot and size, and works out its rectangle from its parent's.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The rectangle is sizeDelta plus the anchors' share of the parent's rectangle, placed so that
    /// the pivot sits at the origin of local space. anchoredPosition is where the pivot sits relative
    /// to the anchors' reference point (the point of the anchor area at the pivot's fraction); it is
    /// read from and written to localPosition. Changing the layout of a rectangle keeps its own and
    /// its children's anchoredPosition, as the engine does, so they move with it.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 _pivot = new Vector2(0.5f, 0.5f);
        private Vector2 _sizeDelta = new Vector2(100f, 100f);

        public RectTransform()
        {
        }

        /// <summary>The rectangle in local space: its origin is the pivot.</summary>
        public Rect rect
        {
            get
            {
                var parentRect = ParentRect();
                var width = parentRect.width * (_anchorMax.x - _anchorMin.x) + _sizeDelta.x;
                var height = parentRect.height * (_anchorMax.y - _anchorMin.y) + _sizeDelta.y;
                return new Rect(-_pivot.x * width, -_pivot.y * height, width, height);
            }
        }

        public Vector2 anchorMin
        {
            get { return _anchorMin; }
            set { ChangeLayout(() => _anchorMin = value); }
        }

        public Vector2 anchorMax
        {
            get { return _anchorMax; }
            set { ChangeLayout(() => _anchorMax = value); }
        }

        public Vector2 pivot
        {
            get { return _pivot; }
            set { ChangeLayout(() => _pivot = value); }
        }

        /// <summary>The size less the anchors' share of the parent's size.</summary>
        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { ChangeLayout(() => _sizeDelta = value); }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                var reference = AnchorReference();
                var local = localPosition;
                return new Vector2(local.x - reference.x, local.y - reference.y);
            }
            set
            {
                var reference = AnchorReference();
                localPosition = new Vector3(reference.x + value.x, reference.y + value.y, localPosition.z);
            }
        }

        /// <summary>The lower left corner relative to the lower left anchor.</summary>
        public Vector2 offsetMin
        {
            get
            {
                var position = anchoredPosition;
                return new Vector2(position.x - _sizeDelta.x * _pivot.x, position.y - _sizeDelta.y * _pivot.y);
            }
            set
            {
                var current = offsetMin;
                var dx = value.x - current.x;
                var dy = value.y - current.y;
                var position = anchoredPosition;
                sizeDelta = new Vector2(_sizeDelta.x - dx, _sizeDelta.y - dy);
                anchoredPosition = new Vector2(position.x + dx * (1f - _pivot.x), position.y + dy * (1f - _pivot.y));
            }
        }

        /// <summary>The upper right corner relative to the upper right anchor.</summary>
        public Vector2 offsetMax
        {
            get
            {
                var position = anchoredPosition;
                return new Vector2(position.x + _sizeDelta.x * (1f - _pivot.x), position.y + _sizeDelta.y * (1f - _pivot.y));
            }
            set
            {
                var current = offsetMax;
                var dx = value.x - current.x;
                var dy = value.y - current.y;
                var position = anchoredPosition;
                sizeDelta = new Vector2(_sizeDelta.x + dx, _sizeDelta.y + dy);
                anchoredPosition = new Vector2(position.x + dx * _pivot.x, position.y + dy * _pivot.y);
            }
        }

        /// <summary>Sets the size along one axis, keeping the anchors.</summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var parentRect = ParentRect();
            if (axis == Axis.Horizontal)
            {
                sizeDelta = new Vector2(size - parentRect.width * (_anchorMax.x - _anchorMin.x), _sizeDelta.y);
            }
            else
            {
                sizeDelta = new Vector2(_sizeDelta.x, size - parentRect.height * (_anchorMax.y - _anchorMin.y));
            }
        }

        /// <summary>The corners in local space: bottom left, top left, top right, bottom right.</summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
                return;
            }

            var r = rect;
            fourCornersArray[0] = new Vector3(r.x, r.y, 0f);
            fourCornersArray[1] = new Vector3(r.x, r.y + r.height, 0f);
            fourCornersArray[2] = new Vector3(r.x + r.width, r.y + r.height, 0f);
            fourCornersArray[3] = new Vector3(r.x + r.width, r.y, 0f);
        }

        /// <summary>The corners in world space, in the order of GetLocalCorners.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }

            GetLocalCorners(fourCornersArray);
            for (var i = 0; i < 4; i++)
            {
                fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
            }
        }

        /// <summary>The parent's rectangle, or an empty one at the origin when the parent has none.</summary>
        private Rect ParentRect()
        {
            var parentRect = parent as RectTransform;
            return parentRect == null ? new Rect(0f, 0f, 0f, 0f) : parentRect.rect;
        }

        private Vector2 AnchorReference()
        {
            var parentRect = ParentRect();
            var fractionX = _anchorMin.x + (_anchorMax.x - _anchorMin.x) * _pivot.x;
            var fractionY = _anchorMin.y + (_anchorMax.y - _anchorMin.y) * _pivot.y;
            return new Vector2(parentRect.x + parentRect.width * fractionX, parentRect.y + parentRect.height * fractionY);
        }

        private void ChangeLayout(Action change)
        {
            var own = anchoredPosition;
            var children = new List<KeyValuePair<RectTransform, Vector2>>();
            for (var i = 0; i < childCount; i++)
            {
                var child = GetChild(i) as RectTransform;
                if (child != null)
                {
                    children.Add(new KeyValuePair<RectTransform, Vector2>(child, child.anchoredPosition));
                }
            }

            change();
            anchoredPosition = own;
            foreach (var pair in children)
            {
                pair.Key.anchoredPosition = pair.Value;
            }
        }
    }

    /// <summary>Screen and rectangle conversions.</summary>
    public static class RectTransformUtility
    {
        /// <summary>
        /// Casts the screen point onto the plane of the rectangle and gives the point in its local
        /// space. With no camera (overlay canvas) the screen point is taken as a world point, as the
        /// engine does. False when the ray misses the plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 worldPoint;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out worldPoint))
            {
                return false;
            }

            localPoint = rect.InverseTransformPoint(worldPoint);
            return true;
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            var ray = cam == null
                ? new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward)
                : cam.ScreenPointToRay(screenPoint);
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            float distance;
            if (!plane.Raycast(ray, out distance))
            {
                return false;
            }

            worldPoint = ray.GetPoint(distance);
            return true;
        }
    }
}
