/*
 * Base class for a singleton that persists across scenes. The first instance survives scene loads
 * and runs OnInit. Any later duplicate destroys its own GameObject.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	public static T Instance {get; private set;}
	
	#region Unity lifecycle

	protected virtual void Awake()
	{
		if (Instance == null)
		{
			Instance = (T) this;
			DontDestroyOnLoad(this.gameObject);
			OnInit();
		}
		else if (Instance != this)
		{
			Destroy(this.gameObject);
		}
	}
	
	protected virtual void OnInit()
	{
	
	}
	#endregion
}
