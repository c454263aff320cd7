/*
 * Builds the drink selection list. On Awake it creates one tile per drink in
 * ResourceManager.Drinks under the content transform. A clicked tile loads its drink only if the
 * drink is unlocked.
 */
using System.Collections.Generic;
using Model;
using UnityEngine;

namespace MainMenu
{
    public class SelectionPanel : ShowHidable
    {
        #region Inspector

        [SerializeField]
        private DrinkTileUI _drinkTileUI;

        [SerializeField]
        private RectTransform _content;

        #endregion

        #region Privates

        private readonly List<DrinkTileUI> _tiles = new List<DrinkTileUI>();

        #endregion

        #region Unity lifecycle

        void Awake()
        {
            foreach (var drink in ResourceManager.Drinks)
            {
                var tileUI = Instantiate(_drinkTileUI, _content);
                tileUI.Drink = drink;
                tileUI.setLock();
                tileUI.Clicked += TileUIOnClicked;
                _tiles.Add(tileUI);
            }
        }

        #endregion

        #region Event Handlings

        private void TileUIOnClicked(DrinkTileUI tile)
        {
            // As in setLock, an unlockall value of 1 overrides each drink's own Locked flag.
            if (!tile.Drink.Locked || PlayerPrefs.GetInt("unlockall") == 1)
            {
                GameManager.LoadGame(tile.Drink);
            }
        }

        #endregion
    }
}
