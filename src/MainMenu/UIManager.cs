/*
 * Controls the main menu for this scene only. Other menu scripts reach its panels and confirmation
 * popup through Instance. It also shows the version label and handles the store, privacy and GDPR
 * buttons. Exit works in two steps: it first closes an open selection panel, and only otherwise
 * asks whether to quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Application = UnityEngine.Application;

namespace MainMenu
{
    public class UIManager : SingletonInScene<UIManager>
    {
        #region Inspector

        [SerializeField]
        private MainMenuPanel _mainMenuPanel;
        public MainMenuPanel MainMenuPanel
        {
            get { return _mainMenuPanel; }
        }

        [SerializeField]
        private SelectionPanel _selectionPanel;
        public SelectionPanel SelectionPanel
        {
            get { return _selectionPanel; }
        }

        [SerializeField]
        private ConfirmationPopUp _confirmationPopUp;
        public ConfirmationPopUp ConfirmationPopUP
        {
            get { return _confirmationPopUp; }
        }

        [SerializeField]
        private GameObject _exitButton;

        [SerializeField]
        private Text _versionTxt;
        #endregion

        #region Event Handlings

        public void OnClickMoreApps()
        {
            Application.OpenURL("market://search?q=pub:JalneLor");
        }

        void OnEnable()
        {
            // The label is refreshed on every enable and takes the version from the build
            // settings.
            _versionTxt.text = "Version " + Application.version;
        }

        public void OnClickRateApp()
        {
            // This opens the store page for this app's own bundle identifier.
            Application.OpenURL("market://details?id=" + Application.identifier);
        }
        public void OnClickExit()
        {
            // isActiveAndEnabled turns false once the panel's object is deactivated. So the next
            // exit press falls through to the quit prompt.
            if (SelectionPanel.isActiveAndEnabled)
            {
                SelectionPanel.gameObject.SetActive(false);
            }
            else
            {
                var confirmationPopUp =
                    UIManager.Instance.ConfirmationPopUP;
                // The whole details value is replaced, so the popup shows only the header, texts
                // and callback set here.
                confirmationPopUp.details = new ConfirmationPopUp.PopUpDetails
                {
                    topHeader = "Notice",
                    message = "Do you want to exit?",
                    onlyPositive = false,
                    positiveTitle = "Yes",
                    negativeTitle = "No",
                    OnResult = (accept =>
                    {
                        // The app quits only when the callback receives true. Any other result
                        // leaves the menu open.
                        if (accept) Application.Quit();
                    })
                };
                confirmationPopUp.Active = true;
            }
        }
        public void OnClickPrivacy()
        {
            Application.OpenURL("https://syterex.wordpress.com/about/");
        }
        public void OnClickUpdateGDPR()
        {
            // Deleting the stored consent and quitting means no consent is recorded at the next
            // launch.
            PlayerPrefs.DeleteKey("GDPR_CONSENT");
            Application.Quit();
        }
        #endregion
    }
}
