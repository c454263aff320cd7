/*
 * Checks the liquid geometry of DrinkCalculator and the Line helper against hand-worked values on
 * one 5.625 by 10 rectangle. The theory turns a volume into a displacement with
 * GetDisplacementFromCorner and back with GetVolume for several surface directions, and the facts
 * check OutFlow's spill result and Line's crossing, distance and perpendicular arithmetic.
 */
using UnityEngine;
using Xunit;

public class GeometryTests
{
    /// <summary>
    /// The rectangle's area is 56.25, so the theory's volumes 5, 28 and 52 all fit inside it.
    /// </summary>
    const float Width = 5.625f, Height = 10f;

    [Theory]
    [InlineData(60f, 5f)] // tilted, the level below both far corners
    [InlineData(60f, 28f)] // tilted, the level past one corner
    [InlineData(60f, 52f)] // tilted, the level past both corners
    [InlineData(0f, 20f)] // along x
    [InlineData(90f, 20f)] // along y
    public void DisplacementFromCornerGivesBackTheVolume(float angle, float volume)
    {
        // Rotating Vector3.right about the z axis gives the unit direction (cos, sin), so 60
        // degrees gives about (0.5, 0.866) and 90 gives (0, 1).
        Vector2 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
        var displacement = DrinkCalculator.GetDisplacementFromCorner(volume, Width, Height, direction);
        // Passes only if GetVolume inverts GetDisplacementFromCorner, to two decimal places.
        Assert.Equal(volume, DrinkCalculator.GetVolume(Width, Height, displacement, direction), 2);
    }

    [Fact]
    public void OutFlowSpillsOnlyWhereTheSurfaceReachesTheTopEdge()
    {
        // Centred on the origin, so x runs from -2.8125 to 2.8125 and the top edge lies at y = 5.
        var rect = new Rect(-Width / 2, -Height / 2, Width, Height);
        // Rises to the right and meets the top edge at x = 1.
        var spilling = new Line(2f, 3f);
        Assert.True(DrinkCalculator.OutFlow(rect, spilling, Corner.LowerLeft, out var exceed, out var pressure));
        // Exceed is the top edge's length from its left end to the crossing, 1 + 2.8125 = 3.8125.
        Assert.Equal(1 + Width / 2, exceed, 4);
        Assert.Equal(spilling.GetDistanceToPoint(new Vector2(rect.x, rect.yMax)), pressure, 4);
        // Meets the top edge beyond the right side: nothing flows out.
        Assert.False(DrinkCalculator.OutFlow(rect, new Line(2f, -2f), Corner.LowerLeft, out exceed, out pressure));
        // The horizontal line y = 1 stays below the top edge at y = 5.
        Assert.False(DrinkCalculator.OutFlow(rect, new Line(0f, 1f), Corner.LowerRight, out exceed, out pressure));
        // A false result must still leave exceed at zero.
        Assert.Equal(0f, exceed);
    }

    [Fact]
    public void LineCrossPointDistanceAndPerpendicular()
    {
        // y = x + 2 meets y = 0 at x = -2 and meets x = 3 at y = 5, and its distance to the origin
        // is 2 / sqrt(2) = sqrt(2).
        var line = new Line(1f, 2f);
        Assert.Equal(new Vector2(-2f, 0f), Line.GetCrossPoint(line, new Line(0f, 0f)));
        Assert.Equal(new Vector2(3f, 5f), Line.GetCrossPoint(new Line {IsVertical = true, XVertical = 3f}, line));
        Assert.Equal(Mathf.Sqrt(2f), line.GetDistanceToPoint(Vector2.zero), 4);
        Assert.Equal(1.5f, new Line(new Vector2(0f, 1f)).GetDistanceToPoint(new Vector2(-1.5f, 7f)), 4);

        // The perpendicular through (1, 3) has slope -1, so it is y = -x + 4.
        var perpendicular = line.GetPerpendicularLine(new Vector2(1f, 3f));
        Assert.Equal(-1f, perpendicular.M);
        Assert.Equal(4f, perpendicular.GetY(0f));
        // A horizontal line's perpendicular is vertical, here x = 2 for every y.
        Assert.True(new Line(0f, 1f).GetPerpendicularLine(new Vector2(2f, 0f)).IsVertical);
        Assert.Equal(2f, new Line(0f, 1f).GetPerpendicularLine(new Vector2(2f, 0f)).GetX(9f));
    }
}
