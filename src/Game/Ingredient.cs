/*
 * Drives a falling ingredient's physics and sounds. It plays an impact clip whose volume grows
 * with collision speed. Inside a Drink trigger it halves gravity and doubles drag, and leaving the
 * trigger restores the values saved in Awake. It destroys itself on touching an Exit trigger.
 */
using UnityEngine;

namespace Game
{
	[RequireComponent(typeof(Rigidbody2D))]
	public class Ingredient : MonoBehaviour
	{
	
	#region Unity lifecycle
	
	[SerializeField]
	private AudioClip _drinkCollideClip;

	[SerializeField]
	private AudioClip _groundCollideClip;
	
	private Rigidbody2D _rigid;
	void Awake()
	{
		_rigid = GetComponent<Rigidbody2D>();
		_normalGravityScale = _rigid.gravityScale;
		_normalDrag = _rigid.drag;
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		// Impacts under 4 units/s are silent. Volume is speed/13, so a speed of 6.5 gives 0.5, and
		// Lerp clamps anything from 13 up to full volume.
		if (collision.relativeVelocity.magnitude > 4f)
		{
			PlayClipIfCan(_groundCollideClip,
				Mathf.Lerp(0f, 1f, collision.relativeVelocity.magnitude / 13f));
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Exit"))
        {
	        Destroy(this.gameObject);
        }
		else if (other.CompareTag("Drink"))
		{
			_rigid.gravityScale = _normalGravityScale*0.5f;
			_rigid.drag = _normalDrag*2f;
			// The splash plays only if the ingredient is falling faster than 1 unit/s as it
			// enters.
			if (_rigid.velocity.y < -1f)
			{
				PlayClipIfCan(_drinkCollideClip);
			}
		}
	}
	void PlayClipIfCan(AudioClip clip, float volume=1f)
	{
		if (AudioManager.IsSoundEnable && clip != null)
		{
			AudioSource.PlayClipAtPoint(clip,transform.position, volume);
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if(!other.CompareTag("Drink")) return;
		_rigid.gravityScale = _normalGravityScale;
		_rigid.drag = _normalDrag;
	}
	#endregion
	
	#region Privates
	
	private float _normalGravityScale;
	private float _normalDrag;
	#endregion
}

}
