/*
 * Handles the game scene's UI buttons. The fill button is shown only while the current drink
 * controller is empty and not filling. Other clicks fill the drink, open the ingredients panel or
 * return to the MainMenu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game
{
    public class UIManager : MonoBehaviour
    {
        #region Inspector

        [SerializeField]
        private Button _fillBtn;

        [SerializeField]
        private IngredientsPanel _ingredientsPanel;
        #endregion
        
        #region Privates

        /// <summary>
        /// This reads LevelManager.Instance on every access and never caches it.
        /// </summary>
        private DrinkController DrinkController => LevelManager.Instance.DrinkController;
        #endregion
        #region Unity lifecycle

        void Update()
        {
            // This is checked every frame, so the button reappears once the drink empties again.
            _fillBtn.gameObject.SetActive(DrinkController.Volume <= 0 && !DrinkController.Filling);
        }

        #endregion
        #region Event Handlings

        public void OnClickFill()
        {
            DrinkController.Fill();
        }

        public void OnClickIngredients()
        {
            _ingredientsPanel.Show();
        }

        public void OnClickBack()
        {
            SceneManager.LoadScene("MainMenu");
        }
        #endregion
    }
}
