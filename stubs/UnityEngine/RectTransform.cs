// Stand-in of Unity's RectTransform, RectTransformUtility, Canvas and CanvasGroup, for running this project without Unity.
// A root Canvas renders in screen space: its rect is the screen, centred on it, so world units are screen pixels.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Lays out rects from the anchors, pivot and sizeDelta against the parent's rect, or against
    /// the screen for a Canvas with no RectTransform parent, which is centred on the screen when
    /// the Canvas attaches; the utility maps screen points straight into local space.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        Vector2 size = new Vector2(100f, 100f);

        Vector2 ParentSize => parent is RectTransform p ? p.rect.size : new Vector2(Screen.width, Screen.height);
        bool IsScreenRoot => !(parent is RectTransform) && GetComponent<Canvas>() != null;

        /// <summary>The rect in this transform's own space, around its pivot.</summary>
        public Rect rect
        {
            get
            {
                var s = IsScreenRoot ? new Vector2(Screen.width, Screen.height) : Vector2.Scale(ParentSize, anchorMax - anchorMin) + size;
                return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
            }
        }

        public Vector2 sizeDelta { get => size; set => size = value; }

        Vector2 AnchorReference
        {
            get
            {
                if (!(parent is RectTransform p)) return Vector2.zero;
                var pr = p.rect;
                var a = anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot);
                return new Vector2(pr.x + pr.width * a.x, pr.y + pr.height * a.y);
            }
        }

        /// <summary>The pivot's position relative to the anchors' reference point.</summary>
        public Vector2 anchoredPosition
        {
            get { var lp = localPosition; return new Vector2(lp.x, lp.y) - AnchorReference; }
            set { var r = AnchorReference; localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z); }
        }

        Vector2 ParentMin => parent is RectTransform p ? p.rect.min : Vector2.zero;
        Vector2 AnchorPoint(Vector2 anchor) => ParentMin + Vector2.Scale(ParentSize, anchor);
        Vector2 PivotPoint => new Vector2(localPosition.x, localPosition.y);

        /// <summary>The lower-left corner relative to the lower-left anchor.</summary>
        public Vector2 offsetMin { get => PivotPoint + rect.min - AnchorPoint(anchorMin); set => SetCorners(AnchorPoint(anchorMin) + value, PivotPoint + rect.max); }
        /// <summary>The upper-right corner relative to the upper-right anchor.</summary>
        public Vector2 offsetMax { get => PivotPoint + rect.max - AnchorPoint(anchorMax); set => SetCorners(PivotPoint + rect.min, AnchorPoint(anchorMax) + value); }

        void SetCorners(Vector2 min, Vector2 max)
        {
            size = max - min - Vector2.Scale(ParentSize, anchorMax - anchorMin);
            var p = min + Vector2.Scale(max - min, pivot);
            localPosition = new Vector3(p.x, p.y, localPosition.z);
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float value)
        {
            var span = Vector2.Scale(ParentSize, anchorMax - anchorMin);
            if (axis == Axis.Horizontal) size.x = value - span.x; else size.y = value - span.y;
        }

        /// <summary>The four corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0));
        }

        internal Vector2 ScreenCenter()
        {
            var r = rect;
            var c = TransformPoint(new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0));
            return new Vector2(c.x, c.y);
        }

        internal void PlaceOnScreen()
        {
            if (IsScreenRoot) localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Maps a screen point into the rect's local space (screen-space canvases: world units are pixels).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null) return false;
            // The cam argument is ignored and the screen point is read as world pixels, unlike
            // Unity, which casts it through the camera when one is given, as for a Screen Space -
            // Camera or World Space canvas.
            var p = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
            localPoint = new Vector2(p.x, p.y);
            return true;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        internal override void Attach(GameObject owner)
        {
            base.Attach(owner);
            (owner.transform as RectTransform)?.PlaceOnScreen();
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool ignoreParentGroups;
    }
}
