using System.Collections.Generic;

internal class GeometrizeInfo
{
    public List<Shape> shapes;

    public GeometrizeInfo()
    {
        shapes = new List<Shape>();
    }
}

/// <summary>
/// data holds two corners (x1, y1, x2, y2) and an optional fifth rotation value. endPos stores the
/// second corner; width is endPos[0] - pos[0].
/// </summary>
internal class Shape
{
    public int type;
    public int[] pos;
    public int[] endPos;
    public int rot;
    public int[] color;

    /// <summary>
    /// color is kept as given. Callers read indices 0 to 2 as RGB and index 3 as alpha.
    /// </summary>
    public Shape(int type, int[] data, int[] color)
    {
        this.type = type;

        pos = new int[] { data[0], data[1] };
        endPos = new int[] { data[2], data[3] };
        rot = data.Length == 5 ? data[4] : 0;
        this.color = color;
    }
}

internal class GeneratedImageInfo
{
    public string objsText;
    public int objsCount;
}

/// <summary>
/// Channels are expected in 0..1, as built from byte values divided by 255.
/// </summary>
internal class Color
{
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }
}
