/*
 * Slides this UI panel when any listed TMP input field gains focus and returns it to its starting
 * local position once no field is selected, animating with DOTween. Start caches the panel rect,
 * the parent canvas and the starting position, and hooks select and deselect events. A select
 * works out an offset (fixed in portrait, derived from the panel top in landscape), keeps the
 * resulting position inside the canvas bounds, and tweens there; a counter of open selections
 * decides when to go back.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using DG.Tweening;

namespace Utilities
{
    public class InputFieldResponsivePopup : MonoBehaviour
    {
        [Header("Fields to Animate")]
        [SerializeField] private List<TMP_InputField> inputFields = new List<TMP_InputField>();

        [Header("Animation Settings")]
        [SerializeField] private float defaultMoveUpValue = 100f;
        [SerializeField] private float moveDuration = 0.3f;
        [SerializeField] private Ease moveEase = Ease.OutQuad;

        private Vector3 originalPosition;
        private Tween moveTween;
        private RectTransform panelRect;
        private Canvas rootCanvas;
        /// <summary>
        /// Selects minus deselects, never below zero; the panel only returns when this reaches
        /// zero.
        /// </summary>
        private int activeFieldCount = 0;
        void Start()
        {
            panelRect = GetComponent<RectTransform>();
            rootCanvas = GetComponentInParent<Canvas>();
            originalPosition = transform.localPosition;
            
            foreach (var field in inputFields)
            {
                if (field == null) continue;
                
                // Hides the separate text box that mobile keyboards show above the keyboard.
                field.shouldHideMobileInput = true;
                field.onSelect.AddListener(_ => OnFieldSelected());
                field.onDeselect.AddListener(_ => OnFieldDeselected());
            }
        }
        void OnFieldSelected()
        {
            activeFieldCount++;
            float targetOffset = CalculateDynamicOffset();
            // Always computed from the starting position, so repeated selects do not stack
            // offsets.
            Vector3 targetPosition = originalPosition + Vector3.up * targetOffset;
            targetPosition = ClampToSafeArea(targetPosition);
            AnimateMove(targetPosition);
        }

        void OnFieldDeselected()
        {
            activeFieldCount = Mathf.Max(0, activeFieldCount - 1);
            
            if (activeFieldCount == 0)
            {
                AnimateMove(originalPosition);
            }
        }

        void AnimateMove(Vector3 targetPosition)
        {
            // Stops any running move so two tweens never drive the position at once; the new tween
            // starts from wherever the panel is now.
            moveTween?.Kill();
            moveTween = transform.DOLocalMove(targetPosition, moveDuration)
                               .SetEase(moveEase);
        }
        float CalculateDynamicOffset()
        {
            // Square screens count as portrait here.
            if (Screen.width <= Screen.height) // If Portrait
            {
                return defaultMoveUpValue;
            }
            float panelHeight = panelRect.rect.height;
            // Landscape aims to bring the panel's top to the parent's local y of zero, using half
            // the height from the position. Example: y -300, height 200 gives a top of -200 and a
            // needed move of 200, clamped to 100.
            float panelCurrentTop = originalPosition.y + (panelHeight / 2);
            float movementNeeded = 0 - panelCurrentTop;

            return Mathf.Clamp(movementNeeded, -defaultMoveUpValue, defaultMoveUpValue);
        }
        Vector3 ClampToSafeArea(Vector3 targetLocalPos)
        {
            if (panelRect == null || rootCanvas == null) return targetLocalPos;

            RectTransform canvasRect = rootCanvas.GetComponent<RectTransform>();
            Vector3[] panelCorners = new Vector3[4]; 
            panelRect.GetWorldCorners(panelCorners); // Store Panel's world corners

            // World-space shift the move would cause, added to the current corners to preview
            // where the panel would sit.
            Vector3 offset = transform.parent.TransformPoint(targetLocalPos) - transform.position;
            for (int i = 0; i < 4; i++)
            {
                panelCorners[i] += offset; // add the offset so we can calculate and clamp the needed value
            }

            Vector3[] canvasCorners = new Vector3[4];
            canvasRect.GetWorldCorners(canvasCorners); // Store root canvas's world corners

            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 1 is
            // a top corner and index 0 a bottom corner; positive values mean the panel would pass
            // that canvas edge.
            float topOverlap = panelCorners[1].y - canvasCorners[1].y;
            float bottomOverlap = canvasCorners[0].y - panelCorners[0].y;

            // The world overlaps are turned into the parent's local units by its world scale.
            float parentScale = transform.parent.lossyScale.y;
            // Example: 30 world units of overlap with a parent scale of 0.5 moves the panel down
            // 60 local units.
            if (topOverlap > 0) targetLocalPos.y -= topOverlap / parentScale;
            if (bottomOverlap > 0) targetLocalPos.y += bottomOverlap / parentScale;

            return targetLocalPos;
        }
    }
}
