/*
 * Lets the user paint on a RawImage with the mouse or primary touch through a CPU-side Texture2D.
 * ColorManager and button listeners feed color, size, pen and eraser choices into DrawingCanvas,
 * which rebuilds a round soft brush stamp whenever color or size changes. While the pen is active,
 * each frame maps the pointer to texture pixels, stamps the brush along the line from the previous
 * point at spacing intervals, and uploads the texture once if anything changed. Lifting the
 * pointer ends the stroke, so the next contact does not join it.
 */
namespace Drawing
{
    using UnityEngine;
    using UnityEngine.InputSystem;
    using Script.InputSystem;
    using UnityEngine.UI;

    /// <summary>
    /// Gives each color button the color at the same index; buttonColors needs at least as many
    /// entries as colorButtons, or that button's click throws.
    /// </summary>
    public class ColorManager : MonoBehaviour
    {
        public DrawingCanvas drawingCanvas;
        public Button[] colorButtons;
        public Color[] buttonColors; // Define colors in the inspector

        void Start()
        {
            for (int i = 0; i < colorButtons.Length; i++)
            {
                int index = i; // Capture the index to avoid closure issue
                colorButtons[i].onClick.AddListener(() =>
                {
                    drawingCanvas.SetDrawColor(buttonColors[index]);
                });
            }
        }
    }

    public class DrawingCanvas : MonoBehaviour
    {
        public Color drawColor = Color.cyan;
        public int brushSize = 10;
        /// <summary>
        /// Texture pixels between stamps along a stroke; 0.1 over a 50-pixel move gives 500 steps
        /// and 501 stamps.
        /// </summary>
        public float spacing = 0.1f;
        public float opacity = 0.7f;
        public int textureSize = 1024;
        public RawImage drawSurface;
        public Button penButton;
        public Button buttonColor;
        public Button clearButton;
        public Button eraseButton;
        public GameObject[] panels;
        private Texture2D _drawTexture;
        private RectTransform _rectTransform;
        /// <summary>
        /// Texture point of the last contact; null between strokes.
        /// </summary>
        private Vector2? _lastDrawPoint;
        /// <summary>
        /// Brush stamp of _brushDiameter squared colors in row order, rebuilt by PrecomputeBrush.
        /// </summary>
        private Color[] _brushPixels;
        private int _brushDiameter;
        /// <summary>
        /// Set by DrawBrush so Update calls the costly Apply at most once per frame.
        /// </summary>
        private bool _needsApply;


        private bool _isPenActive = false; // Tracks pen activation state

        public Image _penImage;
        public Image _buttonImageColor;
        public Image _eraseImageColor;
        
        private TouchController _touchController;

        void Awake()
        {
            _touchController = new TouchController();
        }

        void OnEnable()
        {
            _touchController.Enable();
        }

        void OnDisable()
        {
            _touchController.Disable();
        }

        void Start()
        {
            drawSurface.gameObject.SetActive(false);
            _rectTransform = drawSurface.GetComponent<RectTransform>();
            _drawTexture = new Texture2D(textureSize, textureSize, TextureFormat.RGBA32, false)
            {
                filterMode = FilterMode.Bilinear, wrapMode = TextureWrapMode.Clamp
            };
            ClearTexture();
            drawSurface.texture = _drawTexture;
            // The stamp must exist before Update can draw; button listeners are added last.
            PrecomputeBrush();
            clearButton.onClick.AddListener(ClearTexture);
            eraseButton.onClick.AddListener(ToggleEraser);
            penButton.onClick.AddListener(TogglePen);
        }

        private bool erasing;
        private void ToggleEraser()
        {
            erasing = !erasing;

            // Set button image color to green if erasing is active, otherwise white
            _eraseImageColor.color = erasing ? Color.green : Color.white;
        }

        private void PrecomputeBrush()
        {
            int radius = brushSize;
            // Example: brushSize 10 gives a 21 by 21 stamp with 441 entries.
            _brushDiameter = radius * 2 + 1;
            _brushPixels = new Color[_brushDiameter * _brushDiameter];

            float radiusSquared = radius * radius;

            for (int y = -radius; y <= radius; y++)
            {
                for (int x = -radius; x <= radius; x++)
                {
                    int index = (y + radius) * _brushDiameter + (x + radius);
                    float distSq = x * x + y * y;
                    if (distSq <= radiusSquared)
                    {
                        // Alpha falls linearly from opacity at the center to 0 at the rim: radius
                        // 10, opacity 0.7, a pixel 5 away gets 0.35.
                        float alpha = Mathf.Clamp01(1f - Mathf.Sqrt(distSq) / radius) * opacity;
                        _brushPixels[index] = new Color(drawColor.r, drawColor.g, drawColor.b, alpha);
                    }
                    else
                    {
                        // Corners outside the circle stay transparent and DrawBrush skips them.
                        _brushPixels[index] = Color.clear;
                    }
                }
            }
        }

        void Update()
        {
            if (!_isPenActive) return;
            
            bool touchContact = _touchController.Touch.PrimaryTouchContact.ReadValue<float>() > 0;
            Vector2 screenPos = _touchController.Touch.PrimaryFingerPosition.ReadValue<Vector2>();
            
            // A held left mouse button overrides the touch reading, so the mouse wins when both
            // are in use.
            if (Input.GetMouseButton(0))
            {
                touchContact = true;
                screenPos = Input.mousePosition; 
            }
            
            if (touchContact)
            {
                // A null camera is what this call expects for a Screen Space Overlay canvas.
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, screenPos, null, out Vector2 localPoint))
                {
                    Rect rect = _rectTransform.rect;
                    // The local point is treated as centered on the rect: on a 400-wide rect, x of
                    // -100 gives 0.25, pixel 256 of 1024. Points beyond the rect map outside the
                    // texture and are clipped per pixel in DrawBrush.
                    float x = (localPoint.x + rect.width * 0.5f) / rect.width;
                    float y = (localPoint.y + rect.height * 0.5f) / rect.height;
                    Vector2 drawPoint = new Vector2(x * _drawTexture.width, y * _drawTexture.height);

                    if (!_lastDrawPoint.HasValue)
                    {
                        DrawBrush(drawPoint);
                    }
                    else
                    {
                        float dist = Vector2.Distance(_lastDrawPoint.Value, drawPoint);
                        // Example: a 3.05-pixel move with spacing 0.1 gives 31 steps and 32
                        // stamps, both ends included, so the shared end point is stamped again by
                        // the next frame.
                        int steps = Mathf.CeilToInt(dist / spacing);

                        // When steps is 0 (same point) nothing is stamped: i/steps would be NaN, which
                        // some platforms turn into pixel (0, 0).
                        for (int i = 0; steps > 0 && i <= steps; i++)
                        {
                            Vector2 interpolated = Vector2.Lerp(_lastDrawPoint.Value, drawPoint, (float)i / steps);
                            DrawBrush(interpolated);
                        }
                    }

                    _lastDrawPoint = drawPoint;
                }
            }
            else
            {
                _lastDrawPoint = null;
            }
            
            // Apply texture changes
            if (_needsApply)
            {
                _drawTexture.Apply();
                _needsApply = false;
            }
        }

        private void DrawBrush(Vector2 pos)
        {
            int centerX = Mathf.FloorToInt(pos.x);
            int centerY = Mathf.FloorToInt(pos.y);

            int r = brushSize;
            for (int y = -r; y <= r; y++)
            {
                for (int x = -r; x <= r; x++)
                {
                    int px = centerX + x;
                    int py = centerY + y;

                    if (px >= 0 && px < _drawTexture.width && py >= 0 && py < _drawTexture.height)
                    {
                        int brushIndex = (y + r) * _brushDiameter + (x + r);
                        Color src = _brushPixels[brushIndex];
                        // Skipping the transparent corners keeps erasing to a round area too.
                        if (src.a <= 0f) continue; // Skip fully transparent pixels

                        Color dst = _drawTexture.GetPixel(px, py);
                        // With both alphas zero, BlendColors returns Color.clear for the pixel
                        // whatever its color.
                        if (erasing)
                        {
                            dst.a = 0f;
                            src.a = 0f;
                        }

                        Color blended = BlendColors(dst, src);
                        _drawTexture.SetPixel(px, py, blended);
                    }
                }
            }

            _needsApply = true;
        }
        
        /// <summary>
        /// Source-over compositing with straight alpha: source alpha 0.5 over base alpha 0.5 gives
        /// 0.75, with color weights 0.5 and 0.25 divided by 0.75.
        /// </summary>
        private static Color BlendColors(Color baseColor, Color newColor)
        {
            float srcA = newColor.a;
            float dstA = baseColor.a;

            float alpha = srcA + dstA * (1f - srcA);

            // A near-zero total alpha returns clear instead of dividing by it.
            if (alpha < 0.001f)
                return Color.clear;

            float r = (newColor.r * srcA + baseColor.r * dstA * (1f - srcA)) / alpha;
            float g = (newColor.g * srcA + baseColor.g * dstA * (1f - srcA)) / alpha;
            float b = (newColor.b * srcA + baseColor.b * dstA * (1f - srcA)) / alpha;
            
            return new Color(r, g, b, alpha);
        }


        private void ClearTexture()
        {
            // Filling the texture with a fully transparent color
            Color[] clearColors = new Color[_drawTexture.width * _drawTexture.height];
            for (int i = 0; i < clearColors.Length; i++)
            {
                clearColors[i] = Color.clear;
            }
            _drawTexture.SetPixels(clearColors);
            _drawTexture.Apply();
        }

        void OnValidate()
        {
            // Inspector edits during play rebuild the stamp so new size, opacity or color apply;
            // before Start the texture check skips this.
            if (Application.isPlaying && _drawTexture)
                PrecomputeBrush();
        }

        void TogglePen()
        {
            // Turning the pen off also hides the surface, but its pixels are kept.
            _isPenActive = !_isPenActive; 

            // Set button image color to green if pen is active, otherwise white
            _penImage.color = _isPenActive ? Color.green : Color.white;

            // Toggle the draw surface visibility
            if (drawSurface)
                drawSurface.gameObject.SetActive(_isPenActive);
        }
        
        public void SetDrawColor(Color newColor)
        {
            drawColor = newColor;
            _buttonImageColor.color = drawColor;
            // Only later stamps use the new color or size; existing strokes keep theirs.
            PrecomputeBrush(); 
            HidePanels();
        }
        
        public void SetSize(int size)
        {
            brushSize = size;
            PrecomputeBrush(); 
            HidePanels();
        }

        void HidePanels()
        {
            foreach (GameObject panel in panels)
            {
                panel.SetActive(false);
            }
        }
    }
}
