/*
 * Drives the liquid surface: a target Coordinate is set from outside, Update eases the current one
 * toward it, and each change of the current value moves and turns this object and rotates world
 * gravity to match. Positions are measured from the centre of the camera's visible world
 * rectangle, so the object and TopLine stay tied to the screen.
 */
using UnityEngine;

public class Drink : MonoBehaviour
{
    /// <summary>
    /// 体积占屏幕的比例
    /// </summary>
    [SerializeField, Range(0,1)] private float _fillFactor = 0.8f;

    public Coordinate Coordinate { get; private set; }
    private Coordinate _currentCoordinate;

    /// <summary>
    /// Area to fill: e.g. a 10 by 6 view with factor 0.8 gives 48.
    /// </summary>
    public float FillVolume => _fillFactor * Rect.width * Rect.height;

    public Line TopLine
    {
        get
        {
            var line = new  Line(CurrentCoordinate.direction);
            return line.GetPerpendicularLine(Rect.center + CurrentCoordinate.direction * CurrentCoordinate.displacement);
        }
    }

    public Coordinate CurrentCoordinate
    {
        get => _currentCoordinate;
        private set
        {
            _currentCoordinate = value;
            transform.position = GetWorldPoint(value);
            transform.up = value.direction;
            // Gravity is Vector3.down rotated by the same signed angle that takes up to the new
            // direction, keeping its magnitude, so bodies fall opposite to direction.
            Physics2D.gravity = Quaternion.AngleAxis(
                (Vector3.Cross(Vector3.up, value.direction).z < 0 ? -1 : 1) *
                Vector2.Angle(value.direction, Vector2.up), Vector3.forward) * Vector3.down *
                                Physics2D.gravity.magnitude;
        }
    }

    private Rect Rect
    {
        get
        {
            var minPoint = Camera.main.ScreenToWorldPoint(Vector3.zero);
            var maxPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height));
            return new Rect(minPoint.x, minPoint.y, maxPoint.x - minPoint.x, maxPoint.y - minPoint.y);
        }
    }

    private void Update()
    {
        // Factor 10×deltaTime is about 0.17 per frame at 60 fps; Mathf.Lerp clamps it at 1, so a
        // frame of 0.1 s or longer snaps to the target.
        CurrentCoordinate = Coordinate.Lerp(CurrentCoordinate, Coordinate, Time.deltaTime * 10);
    }

    public void SetCoordinate(Coordinate coordinate,bool animate = true)
    {
        Coordinate = coordinate;
        // With animate false the current value jumps at once, moving the object and gravity in
        // this call.
        if (!animate)
        {
            CurrentCoordinate = Coordinate;
        }
    }

    private void OnDrawGizmos()
    {
        if (!Application.isPlaying) return;
        var line = new Line(CurrentCoordinate.direction.normalized);
        line.GetPerpendicularLine(Rect.center + CurrentCoordinate.direction.normalized * CurrentCoordinate.displacement).DrawLine();
    }

    private Vector2 GetWorldPoint(Coordinate coordinate)
    {
        return Rect.center + coordinate.direction.normalized * coordinate.displacement;
    }


}
