using UnityEngine;

/// <summary>
/// A straight line y = M x + c, or a vertical one at XVertical.
/// </summary>
public struct Line
{
    private float _m;
    private float _c;

    public bool IsVertical { get; set; }
    public float XVertical { get; set; }

    /// <summary>
    /// The slope; a vertical line is infinitely steep.
    /// </summary>
    public float M => IsVertical ? float.PositiveInfinity : _m;

    public Line(float m, float c) : this()
    {
        _m = m;
        _c = c;
    }

    /// <summary>
    /// The line through the origin along direction.
    /// </summary>
    public Line(Vector2 direction) : this(Vector2.zero, direction)
    {
    }

    private Line(Vector2 point, Vector2 direction) : this()
    {
        if (Mathf.Abs(direction.x) <= float.Epsilon)
        {
            IsVertical = true;
            XVertical = point.x;
            return;
        }

        _m = direction.y / direction.x;
        _c = point.y - _m * point.x;
    }

    private Vector2 Direction => IsVertical ? Vector2.up : new Vector2(1f, _m);

    public float GetX(float y)
    {
        return IsVertical ? XVertical : (y - _c) / _m;
    }

    public float GetY(float x)
    {
        return IsVertical ? float.NaN : _m * x + _c;
    }

    public Line GetPerpendicularLine(Vector2 point)
    {
        return Direction.GetPerpendicularLine(point);
    }

    public float GetDistanceToPoint(Vector2 point)
    {
        if (IsVertical)
        {
            return Mathf.Abs(point.x - XVertical);
        }

        // In double, so that a slope near vertical does not overflow when squared.
        return (float) (System.Math.Abs((double) _m * point.x - point.y + _c) /
                        System.Math.Sqrt((double) _m * _m + 1d));
    }

    public static Vector2 GetCrossPoint(Line a, Line b)
    {
        if (a.IsVertical)
        {
            return new Vector2(a.XVertical, b.GetY(a.XVertical));
        }

        if (b.IsVertical)
        {
            return new Vector2(b.XVertical, a.GetY(b.XVertical));
        }

        var x = (b._c - a._c) / (a._m - b._m);
        return new Vector2(x, a.GetY(x));
    }

    /// <summary>
    /// The line turned by angle degrees, counter-clockwise, around point.
    /// </summary>
    public Line GetRotateAroundLine(Vector2 point, float angle)
    {
        var rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        var onLine = IsVertical ? new Vector2(XVertical, 0f) : new Vector2(0f, _c);
        return new Line(point + (Vector2) (rotation * (onLine - point)), rotation * Direction);
    }

    /// <summary>
    /// The point of this line nearest to point: the foot of the perpendicular from it.
    /// </summary>
    public Vector2 GetNearestDistancePoint(Vector2 point)
    {
        return GetCrossPoint(this, GetPerpendicularLine(point));
    }

    /// <summary>
    /// This line in coordinates whose origin is point.
    /// </summary>
    public Line GetRelativeLine(Vector2 point)
    {
        return IsVertical
            ? new Line {IsVertical = true, XVertical = XVertical - point.x}
            : new Line(_m, _c + _m * point.x - point.y);
    }
}
