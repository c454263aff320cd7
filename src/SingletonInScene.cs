/*
 * Base class for a singleton that lives in one scene. Awake throws on a second live instance.
 * OnDestroy clears Instance so a later scene can register its own, so overrides must call base.
 */
using System;
using UnityEngine;

public class SingletonInScene<T> : MonoBehaviour where T : SingletonInScene<T>
{
    public static T Instance {get; private set;}

    #region Unity lifecycle
    protected virtual void Awake()
    {
        if (Instance != null)
        {
            throw new InvalidOperationException("Duplicated Objects");
        }
        
        Instance = (T)this;
    }
    
    protected virtual void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    #endregion
}
