using System;
using UnityEngine;

/// <summary>
/// Owns the shared confirmation pop-up and survives scene loads. Only the first instance is kept.
/// </summary>
public class SharedUIManager : MonoBehaviour
{
    #region Statics
    public static SharedUIManager instance;
    #endregion

    #region Privates
    public ConfirmationPopUp PopUp
    {
        get { return _confirmationPopUp; }
    }
    #endregion
    #region Inspector
    [SerializeField]
    private ConfirmationPopUp _confirmationPopUp;
    public ConfirmationPopUp ConfirmantionPopUp
    {
        get { return _confirmationPopUp; }
    }

    [SerializeField]
    private ConfirmPopUpData _rateApp;
    public ConfirmPopUpData RateAppData
    {
        get { return _rateApp; }
    }

    #endregion

    #region Unity lifecycle

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else if (instance != this)
        {
            // A later copy, such as one from reloading the scene, is destroyed along with its
            // whole object.
            Destroy(gameObject);
        }
    }

    #endregion

    #region Utils

    /// <summary>
    /// Only the callback is replaced; header, texts and buttons keep whatever was set last. The
    /// details are copied, edited and written back, so the change sticks even if details is a value
    /// type.
    /// </summary>
    public void ShowForResult(Action<bool> completed)
    {
        var details = PopUp.details;
        details.OnResult = completed;
        PopUp.details = details;
        PopUp.Active = true;
    }
    #endregion
}
