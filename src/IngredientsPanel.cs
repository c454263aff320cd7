/*
 * Fills a scroll area with one tile per ingredient; tapping a tile spawns that ingredient's prefab
 * through LevelManager and hides the panel.
 */
using System.Collections.Generic;

using Model;

using UnityEngine;

using Random = UnityEngine.Random;

public class IngredientsPanel : ShowHidable {
  [SerializeField] private IngredientTileUI _ingredientTilePrefab;
  [SerializeField] private RectTransform _content;
  private readonly List<IngredientTileUI> _tiles = new List<IngredientTileUI>();

  private void Awake() {
    foreach (var ingredient in ResourceManager.Ingredients) {
      var tile = Instantiate(_ingredientTilePrefab, _content);
      tile.Ingredient = ingredient;
      // Tiles are never unsubscribed, so the panel keeps receiving clicks for as long as the tiles
      // exist.
      tile.Clicked += TileOnClicked;
      _tiles.Add(tile);
    }
  }

  void TileOnClicked(IngredientTileUI tile) {
    SingletonInScene<LevelManager>.Instance.SpawnIngredient(
        tile.Ingredient.prefab);
    Hide(true, null);
  }

  public void HidePanel() {
    Hide(true, null);
  }

  private void Update() {
    if (Input.GetKeyDown(KeyCode.Escape)) {
      // Escape deactivates the object directly rather than going through Hide.
      gameObject.SetActive(false);
    }
  }
}
