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



    PopUpDetails _tile;

    public PopUpDetails tile
    {
        get => _tile;
        set
        {
            _tile = value;
            messageTxt.text = tile.message;
            topHeaderTxt.text = tile.topHeader;
            yesButton.GetComponentInChildren<Text>().text = tile.positiveTitle ?? "Yes";
            noButton.GetComponentInChildren<Text>().text = tile.negativeTitle ?? "No";
            if (tile.onlyPositive)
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
        tile.OnResult?.Invoke(true);
    }

    public void OnClickNegative()
    {
        tile.OnResult?.Invoke(false);
        gameObject.SetActive(false);
    }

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
