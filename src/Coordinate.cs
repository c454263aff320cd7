/*
 * A direction and a distance from a centre; Lerp turns the direction by a signed fraction of the
 * angle between the two and blends the distances linearly.
 */
using UnityEngine;

[System.Serializable]
public struct Coordinate
{
    public Vector2 direction;
    public float displacement;

    public static Coordinate Lerp(Coordinate coordinate, Coordinate to, float time)
    {
        var crossResult = Vector3.Cross(coordinate.direction, to.direction);
        // The cross product's z gives the turn side: (1,0) to (0,1) gives +90°, and time 0.5
        // rotates by 45°.
        var sign = crossResult.z < 0 ? -1 : 1;
        var angle = sign * Vector2.Angle(coordinate.direction, to.direction);
        return new Coordinate
        {
            displacement = Mathf.Lerp(coordinate.displacement, to.displacement, time),
            direction = Quaternion.AngleAxis(Mathf.Lerp(0, angle, time),Vector3.forward) * coordinate.direction
        };
    }
}
