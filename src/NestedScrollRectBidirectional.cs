/*
 * ScrollRect that hands scroll and drag input to the nearest enclosing ScrollRect once its own
 * content is at an edge and the input pushes further past it. Wheel scrolls and drags are checked
 * separately for each axis. Beginning and ending a drag are always forwarded, so the parent's drag
 * state is ready if later frames are passed up. When no parent is found, it behaves as a plain
 * ScrollRect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class NestedScrollRectBidirectional : ScrollRect
{
    private ScrollRect parentScroll;

    protected override void Start()
    {
        base.Start();
        if (parentScroll == null)
        {
            // The search starts at the parent transform, so this component's own ScrollRect is
            // skipped.
            parentScroll = transform.parent.GetComponentInParent<ScrollRect>();
        }
        if (parentScroll == this)
        {
            parentScroll = null; // prevent self reference
        }
    }

    public override void OnScroll(PointerEventData data)
    {
        if (parentScroll == null)
        {
            base.OnScroll(data);
            return;
        }

        bool pass = false;

        // Vertical pass logic
        if (this.vertical && Mathf.Abs(data.scrollDelta.y) > 0f)
        {
            // The edges are tested at 0.999 and 0.001 rather than exactly 1 and 0, as a tolerance
            // for float positions; a vertical position of 1 is the top.
            bool atTop = verticalNormalizedPosition >= 0.999f;
            bool atBottom = verticalNormalizedPosition <= 0.001f;

            // Scrolling up at the top or down at the bottom goes to the parent. For example, at
            // position 1.0 with scrollDelta.y = 1, the wheel scrolls the outer view.
            if ((atTop && data.scrollDelta.y > 0f) || (atBottom && data.scrollDelta.y < 0f))
                pass = true;
        }

        // Horizontal pass logic
        if (this.horizontal && Mathf.Abs(data.scrollDelta.x) > 0f)
        {
            bool atLeft = horizontalNormalizedPosition <= 0.001f;
            bool atRight = horizontalNormalizedPosition >= 0.999f;

            if ((atLeft && data.scrollDelta.x > 0f) || (atRight && data.scrollDelta.x < 0f))
                pass = true;
        }

        if (pass)
        {
            parentScroll.OnScroll(data);
        }
        else
        {
            base.OnScroll(data);
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (parentScroll != null)
        {
            parentScroll.OnBeginDrag(eventData);
        }
        base.OnBeginDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (parentScroll != null)
        {
            parentScroll.OnEndDrag(eventData);
        }
        base.OnEndDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        // Detect if the drag is primarily passing on bounds limits
        bool isAtVerticalTop = verticalNormalizedPosition >= 0.999f;
        bool isAtVerticalBottom = verticalNormalizedPosition <= 0.001f;

        bool isAtHorizontalLeft = horizontalNormalizedPosition <= 0.001f;
        bool isAtHorizontalRight = horizontalNormalizedPosition >= 0.999f;

        bool pass = false;

        // Vertical drag detection
        if (vertical && Mathf.Abs(eventData.delta.y) > 0f)
        {
            // Drag deltas have the opposite sign to wheel deltas here. Dragging down (negative y)
            // at the top, or up at the bottom, pulls past the edge, so the parent moves instead.
            if ((isAtVerticalTop && eventData.delta.y < 0f) || (isAtVerticalBottom && eventData.delta.y > 0f))
            {
                pass = true;
            }
        }

        // Horizontal drag detection
        if (horizontal && Mathf.Abs(eventData.delta.x) > 0f)
        {
            if ((isAtHorizontalLeft && eventData.delta.x > 0f) || (isAtHorizontalRight && eventData.delta.x < 0f))
            {
                pass = true;
            }
        }

        if (pass && parentScroll != null)
        {
            PropagateDragToParent(eventData);
        }
        else
        {
            base.OnDrag(eventData);
        }
    }

    private void PropagateDragToParent(PointerEventData eventData)
    {
        if (parentScroll == null) return;

        // Send drag event directly to the parent scroller
        parentScroll.OnDrag(eventData);
    }
}
