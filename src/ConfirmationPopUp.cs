/*
 * Popup view that shows a message with either Yes/No buttons or a single OK button, and reports
 * the choice through the callback stored in its details. Assigning details refreshes all texts and
 * button visibility at once. The negative path, by button or Escape, invokes the callback and
 * hides the popup; the positive path only invokes the callback and leaves the popup shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationPopUp : MonoBehaviour, IActivable
{
    [SerializeField]
    Text messageTxt;
    [SerializeField]
    Text topHeaderTxt;
    [SerializeField]
    GameObject yesButton;
    [SerializeField]
    GameObject noButton;
    [SerializeField]
    GameObject okButton;
    
    public bool Active {
        get {
            return gameObject.activeSelf;
        }
        set {
            gameObject.SetActive(value);
        }
    }



    PopUpDetails _details;

    public PopUpDetails details
    {
        get => _details;
        set
        {
            _details = value;
            messageTxt.text = details.message;
            topHeaderTxt.text = details.topHeader;
            // ?? replaces only null, so an empty title shows an empty label; the OK button's label
            // is never set here.
            yesButton.GetComponentInChildren<Text>().text = details.positiveTitle ?? "Yes";
            noButton.GetComponentInChildren<Text>().text = details.negativeTitle ?? "No";
            if (details.onlyPositive)
            {
                noButton.SetActive(false);
                yesButton.SetActive(false);
                okButton.SetActive(true);
            }
            else
            {
                okButton.SetActive(false);
                noButton.SetActive(true);
                yesButton.SetActive(true);
            }
        }
    }

    public void OnClickPositive()
    {
        details.OnResult?.Invoke(true);
    }

    public void OnClickNegative()
    {
        details.OnResult?.Invoke(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Update runs only while the object is active, so Escape counts as "No" only while the popup
    /// is shown.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickNegative();
        }
    }

    [Serializable]
    public struct PopUpDetails
    {
        public string message;
        public string topHeader;
        public Action<bool> OnResult;
        [HideInInspector]
        public bool onlyPositive;
        public string positiveTitle;
        public string negativeTitle;
    }

}
