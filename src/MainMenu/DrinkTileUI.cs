/*
 * A selection tile that shows one drink's icon, name and lock overlay. When tapped, it raises
 * Clicked and passes itself. Assigning Drink refreshes all three visuals at once.
 */
using System;
using Model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MainMenu
{
    public class DrinkTileUI : MonoBehaviour, IPointerClickHandler
    {

        #region Inspector

        [SerializeField]
        private Image _img;

        [SerializeField]
        private GameObject _lockEffect;

        [SerializeField]
        private Text _nameTxt;

        #endregion
        #region Events

        public event Action<DrinkTileUI> Clicked;

        #endregion
        #region Privates

        private IDrink _drink;

        #endregion
        public IDrink Drink
        {
            get { return _drink; }
            set
            {
                _drink = value;
                // A null value throws here. All three visual fields must be assigned in the
                // Inspector.
                _lockEffect.SetActive(value.Locked);
                _nameTxt.text = value.Name;
                _img.sprite = value.Icon;
            }
        }

        public void setLock()
        {

            // This only ever hides the overlay, and the Drink setter shows it again. So call this
            // after setting Drink.
            if (PlayerPrefs.GetInt("unlockall") == 1)
                    {
                        _lockEffect.SetActive(false);
                    }
        }
        #region Event Handlings

        public void OnPointerClick(PointerEventData eventData)
        {
            Clicked?.Invoke(this);
        }
        #endregion
    }

}
