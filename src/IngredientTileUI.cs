/*
 * Shows one ingredient's name and icon, and raises Clicked with itself when tapped so a panel can
 * react.
 */
using System;

using Model;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class IngredientTileUI : MonoBehaviour, IPointerClickHandler {
  [SerializeField] private Text _nameTxt;
  [SerializeField] private Image _img;
  private Ingredient _ingredient;

  public event Action<IngredientTileUI> Clicked;


  public Ingredient Ingredient {
    get => _ingredient;
    // The label and sprite are updated as soon as a new ingredient is assigned.
    set {
      _ingredient = value;
      _nameTxt.text = value.name;
      _img.sprite = value.icon;
    }
  }

  public void OnPointerClick(PointerEventData eventData) {
    Clicked?.Invoke(this);
  }
}
