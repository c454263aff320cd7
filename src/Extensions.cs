/*
 * Line helpers: building the line perpendicular to a direction through a point, and drawing a line
 * as a gizmo.
 */
using Model;

using UnityEngine;

public static class Extensions {
  public static Line GetPerpendicularLine(
      this Vector2 direction, Vector2 point) {
    if (Mathf.Abs(direction.y) <= float.Epsilon) {
      return new Line {IsVertical = true, XVertical = point.x};
    }

    // For direction (1,1) through (2,0) the slope is -1 and the intercept is 2; a near-zero y
    // gives a vertical line at point.x instead.
    var m = -1 * direction.x / direction.y;
    return new Line(m, point.y - m * point.x);
  }


  public static void DrawLine(this Line line) {
    if (line.IsVertical) {
      Gizmos.DrawLine(
        new Vector3(line.GetX(-10), -10),
        new Vector3(line.GetX(10), 10));
    }
    else {
      Gizmos.DrawLine(new Vector2(-10, line.GetY(-10)),
        new Vector3(10, line.GetY(10)));
    }
  }
}
