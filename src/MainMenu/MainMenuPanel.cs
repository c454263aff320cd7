/*
 * The main menu panel; its Play button opens the selection panel.
 */
namespace MainMenu
{
    public class MainMenuPanel : ShowHidable
    {
        #region Event handlings

        public void OnClickPlay()
        {
            UIManager.Instance.SelectionPanel.Show();
        }

        #endregion
    }
}
