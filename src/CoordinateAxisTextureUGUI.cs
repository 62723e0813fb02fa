/*
 * Builds a transparent texture of anti-aliased circular arcs, one per axis distance, and shows it
 * on the attached RawImage. DrawTexture stores the parameters, scales distances to pixels and
 * hands GenerateAxisColors to ThreadingUtilities.Run. That method fills the shared
 * _generatedColors buffer through DrawCircle, SetPixel4 and SetPixel. Its completion action raises
 * _isTextureGenerated, and Update then copies the buffer into a new Texture2D. While one
 * generation is pending, further DrawTexture calls are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using Utilities;

[RequireComponent(typeof(RawImage))]
public class CoordinateAxisTextureUGUI : MonoBehaviour
{
    public enum AxisDirection
    {
        Horizontal,
        Vertical
    }

    private int _sizeX;
    private int _sizeY;

    private int _minDistance;
    private int _maxDistance;
    private int[] _axisDistances;

    private AxisDirection _direction;

    private Color _axisColor;
    
    private RawImage _rawImage;
    private Texture2D _texture;

    private Color[] _generatedColors;

    /// <summary>
    /// Pixels per distance unit along the axis direction, set in DrawTexture.
    /// </summary>
    private float _distanceToPixelsKoef;

    private int _circleCenterX;
    private int _circleCenterY;

    private int _thickness;

    /// <summary>
    /// Volatile because it is raised by the completion action given to ThreadingUtilities.Run and
    /// read by Update.
    /// </summary>
    private volatile bool _isTextureGenerated = false;
    
    private bool _generatingStarted = false;
    
    private void Awake()
    {
        _rawImage = GetComponent<RawImage>();
    }

    private void Update()
    {
        // Builds the texture here from the finished buffer, then clears both flags so a new
        // DrawTexture call is accepted.
        if (_isTextureGenerated)
        {
            CleanUp();
            _texture = new Texture2D(_sizeX, _sizeY, TextureFormat.ARGB32, true);
            _texture.SetPixels(_generatedColors);
            _texture.Apply();
            _rawImage.texture = _texture;

            _generatingStarted = false;
            _isTextureGenerated = false;
        }
    }

    /// <summary>
    /// Detaches and drops the current texture and asks Unity to unload assets that are no longer
    /// referenced.
    /// </summary>
    public void CleanUp()
    {
        if (_rawImage != null) _rawImage.texture = null;
        _texture = null;
        Resources.UnloadUnusedAssets();
    }

    public void DrawTexture(int texSizeX, int texSizeY, int minDistance, int maxDistance, int[] axisDistances, AxisDirection direction, Color axisColor, int thickness = 1)
    {
        // Rejects the call while an earlier generation is still pending.
        if (_generatingStarted) return;
        _generatingStarted = true;
        
        _sizeX = texSizeX;
        _sizeY = texSizeY;

        _minDistance = minDistance;
        _maxDistance = maxDistance;
        _axisDistances = axisDistances;

        _direction = direction;

        _axisColor = axisColor;

        _thickness = thickness;

        // Example: sizeX 400 with distances 50 to 250 gives 400 / 200 = 2 pixels per unit.
        _distanceToPixelsKoef = direction == AxisDirection.Horizontal
            ? _sizeX/(float)(_maxDistance - _minDistance)
            : _sizeY/(float)(_maxDistance - _minDistance);

        // When the last arc lies exactly at maxDistance, the texture grows by about one unit of
        // pixels, so that arc and its outer anti-aliased pixel fit inside.
        if (_maxDistance == _axisDistances[_axisDistances.Length - 1])
        {
            if (direction == AxisDirection.Horizontal)
                _sizeX += Mathf.RoundToInt(_distanceToPixelsKoef);
            else _sizeY += Mathf.RoundToInt(_distanceToPixelsKoef);
        }

        _generatedColors = new Color[_sizeX*_sizeY];
        // Starts fully transparent white, so any pixel no arc touches stays invisible.
        for (var i = 0; i < _generatedColors.Length; i++)
        {
            _generatedColors[i] = new Color(1f, 1f, 1f, 0f);
        }

        ThreadingUtilities.Run(GenerateAxisColors, () => _isTextureGenerated = true, (ex) => AppLog.LogException(ex, true));
    }

    private void GenerateAxisColors()
    {
        CalculateCenter();

        for (int i = 0; i < _axisDistances.Length; i++)
        {
            // The second argument runs evenly from 0 to 1 over the list; five distances give 0,
            // 0.25, 0.5, 0.75 and 1.
            DrawCircle(_axisDistances[i], i/(float) (_axisDistances.Length - 1));
        }
    }

    private void CalculateCenter()
    {
        switch (_direction)
        {
            case AxisDirection.Horizontal:
                // Puts the center minDistance units before the texture edge, so that distance
                // falls on pixel 0. With minDistance 50 and 2 px per unit, the center is at x =
                // -100, and a radius of 150 units (300 px) lands at x = 200.
                _circleCenterX = -Mathf.FloorToInt(_minDistance*_distanceToPixelsKoef);
                _circleCenterY = _sizeY/2;
                break;
            case AxisDirection.Vertical:
                _circleCenterX = _sizeX/2;
                _circleCenterY = -Mathf.FloorToInt(_minDistance*_distanceToPixelsKoef);
                break;
        }
    }

    private void DrawCircle(int radius, float radiusStep)
    {
        // Converts the radius from distance units to pixels.
        radius = Mathf.RoundToInt(radius*_distanceToPixelsKoef);

        for (var currentThickness = 0; currentThickness < _thickness; currentThickness++)
        {
            // Extra strokes alternate inside and outside the main radius: passes 0, 1, 2, 3 and 4
            // use r, r-1, r+1, r-2 and r+2.
            var correctness = currentThickness%2;
            var thicknessStep = Mathf.FloorToInt(currentThickness/2f) + correctness;
            var r = correctness != 0 ? radius - thicknessStep : radius + thicknessStep;
            
            var rr = r*r;
            // rr / sqrt(2rr) equals r / sqrt(2), the 45-degree point of the arc.
            var imax = Mathf.RoundToInt(rr/Mathf.Sqrt(rr + rr));
            
            var ratio = (_direction == AxisDirection.Vertical ? (float)_sizeY/_sizeX : (float)_sizeX/_sizeY);
            // Shortens the arc span by a divisor that grows with the texture's aspect ratio and
            // the circle's place in the list. With ratio 2 and radiusStep 1, the divisor is 2.8.
            imax = (int)(imax/(0.8f + ratio*(radiusStep)));

            if (_direction == AxisDirection.Vertical)
            {
                for (var y = 0; y <= imax; y++)
                {
                    // Solves x = sqrt(r² - y²), then splits its fraction between two neighboring
                    // pixels. For x = 10.3, pixel 10 gets 0.7 of the color alpha and pixel 11 gets
                    // 0.3.
                    var x = r*Mathf.Sqrt(1 - y*y/(float) rr);
                    var z = Mathf.FloorToInt(x);
                    var diff = x - Mathf.Floor(x);
                    var dimAlfa = diff*_axisColor.a;
                    Color outerColor = new Color(_axisColor.r, _axisColor.g, _axisColor.b, dimAlfa);
                    Color innerColor = new Color(_axisColor.r, _axisColor.g, _axisColor.b, _axisColor.a - dimAlfa);
                    SetPixel4(y, z, innerColor);
                    SetPixel4(y, z + 1, outerColor);
                }
            }

            if (_direction == AxisDirection.Horizontal)
            {
                for (var y = 0; y <= imax; y++)
                {
                    var x = r*Mathf.Sqrt(1 - y*y/(float) rr);
                    var z = Mathf.FloorToInt(x);
                    var diff = x - Mathf.Floor(x);
                    var dimAlfa = diff*_axisColor.a;
                    Color outerColor = new Color(_axisColor.r, _axisColor.g, _axisColor.b, dimAlfa);
                    Color innerColor = new Color(_axisColor.r, _axisColor.g, _axisColor.b, _axisColor.a - dimAlfa);
                    // Horizontal arcs swap the roles, so the computed offset runs along x from the
                    // center.
                    SetPixel4(z, y, innerColor);
                    SetPixel4(z + 1, y, outerColor);
                }
            }
        }
    }

    private void SetPixel(int x, int y, Color color)
    {
        // Pixels outside the texture are dropped, so arcs may start off-canvas, as with a negative
        // center.
        if (x < 0 || y < 0 || x >= _sizeX || y >= _sizeY) return;
        var i = x + y*_sizeX;
        if (i > 0 && i < _generatedColors.Length - 1)
        {
            Color currentColor = _generatedColors[i];
            // Keeps the stronger alpha, so overlapping strokes and arcs never fade one another.
            if (color.a > currentColor.a)
            {
                _generatedColors[i] = color;
            }
        }
    }

    private void SetPixel4(int deltaX, int deltaY, Color color)
    {
        // Vertical arcs are mirrored left and right of the center column; horizontal arcs are
        // mirrored above and below the center row.
        if (_direction == AxisDirection.Vertical)
        {
            var x = _circleCenterX + deltaX;
            var y = _circleCenterY + deltaY;
            SetPixel(x, y, color);
            x = _circleCenterX - deltaX;
            y = _circleCenterY + deltaY;
            SetPixel(x, y, color);
        }

        if (_direction == AxisDirection.Horizontal)
        {
            var x = _circleCenterX + deltaX;
            var y = _circleCenterY + deltaY;
            SetPixel(x, y, color);
            x = _circleCenterX + deltaX;
            y = _circleCenterY - deltaY;
            SetPixel(x, y, color);
        }
    }
}
