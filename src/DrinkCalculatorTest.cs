/*
 * Scene probe for DrinkCalculator: each frame it turns the inspector volume and angle into a
 * surface distance, and while playing draws that surface as a gizmo.
 */
using UnityEngine;

public class DrinkCalculatorTest : MonoBehaviour
{
    [SerializeField]
    private float _volume;
    [Range(0,90)]
    [SerializeField]
    private float _angle;
    private float _displacement;

    private Vector2 Direction => Quaternion.AngleAxis(_angle, Vector3.forward) * Vector3.right;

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
        _displacement =
            DrinkCalculator.GetDisplacementFromCorner(_volume, Rect.width, Rect.height, Direction.normalized);
    }

    private void OnDrawGizmos()
    {
        if (!Application.isPlaying) return;
        Gizmos.color = Color.white;
        var line = new Line(Direction);
        // The distance is laid off from the view's lower-left corner (Rect.x, Rect.y), matching
        // the calculator's corner-at-origin geometry.
        line.GetPerpendicularLine(new Vector2(Rect.x, Rect.y) + Direction.normalized * _displacement).DrawLine();
    }
}
