/*
 * Editor gizmo view for trying out Line. It draws a line given by slope and intercept, or a
 * vertical line, in white, and the same line rotated about a point in magenta. It also draws a
 * green segment from that point to the point GetNearestDistancePoint returns, and
 * GetRelativeLine's result in yellow.
 */
using Model;

using UnityEngine;

public class LineTest : MonoBehaviour {
  [SerializeField] private float _m;
  [SerializeField] private float _c;
  [SerializeField] private Vector2 _rotateAroundPoint;
  [SerializeField] private float _rotateAngle;
  [SerializeField] private bool _verticalLine;
  [SerializeField] private float _xVertical;
  [SerializeField] private Vector2 _relativePoint;

  private void OnDrawGizmos() {
    var line = _verticalLine
        ? new Line {IsVertical = true, XVertical = _xVertical}
        : new Line(_m, _c);
    Gizmos.color = Color.white;
    DrawLine(line);

    Gizmos.DrawWireSphere(_rotateAroundPoint, .2f);
    Gizmos.color = Color.magenta;
    var rotatedLine = line.GetRotateAroundLine(_rotateAroundPoint, _rotateAngle);
    DrawLine(rotatedLine);
    Gizmos.color = Color.green;
    Gizmos.DrawLine(_rotateAroundPoint,
      rotatedLine.GetNearestDistancePoint(_rotateAroundPoint));

    Gizmos.color = Color.yellow;
    DrawLine(line.GetRelativeLine(_relativePoint));
  }

  /// <summary>
  /// Draws between x = -10 and 10, or between y = -10 and 10 for vertical lines, in the same way as
  /// Extensions.DrawLine.
  /// </summary>
  private void DrawLine(Line line) {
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
