/*
 * On Awake, adds half-unit-thick box colliders on the left, right and bottom edges of the main
 * camera's view. All three share one physics material, and the top stays open.
 */
using UnityEngine;

public class ScreenEdgeColliderCreator : MonoBehaviour
{
    
	#region Unity lifecycle
	
	void Awake()
	{
		BoxCollider2D leftEdge = this.gameObject.AddComponent<BoxCollider2D>();
		leftEdge.size = new Vector2(0.5f, this.Rect.height);
		// Offsets are local, so the object's position is subtracted. The extra 0.25 puts the
		// wall's inner face on the edge: with Rect.x = -5 at position 0, the wall centres at
		// -5.25.
		leftEdge.offset = new Vector2(Rect.x-transform.position.x-0.25f, 0);
		leftEdge.sharedMaterial = _material;
		
		BoxCollider2D rightEdge = this.gameObject.AddComponent<BoxCollider2D>();
		rightEdge.size = new Vector2(0.5f, this.Rect.height);
		rightEdge.offset = new Vector2(Rect.x-transform.position.x+Rect.width+0.25f, 0);
		rightEdge.sharedMaterial = _material;
		
		BoxCollider2D bottomEdge = this.gameObject.AddComponent<BoxCollider2D>();
		bottomEdge.size = new Vector2(this.Rect.width, 0.5f);
		bottomEdge.offset = new Vector2(0, Rect.y-transform.position.y-0.25f);
		bottomEdge.sharedMaterial = _material;
	}
	
	#endregion
	
	#region Utils
	
	[SerializeField]
	private PhysicsMaterial2D _material;
	
	private Rect Rect
	{
		get { 
			Vector3 min = Camera.main.ScreenToWorldPoint(Vector3.zero);
			Vector3 max = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
			return new Rect(min.x, min.y, max.x-min.x, max.y-min.y);
		}
	}
	
	#endregion
    
}
