/*
 * Sets up a game scene: it creates the controller of the drink chosen in GameManager and re-raises
 * its empty event as a static event, and it drops ingredients from above the screen.
 */
using System;

using Game;

using Model;

using UnityEngine;

using Random = UnityEngine.Random;

public class LevelManager : SingletonInScene<LevelManager> {
  public DrinkController DrinkController { get; private set; }

  Rect Rect {
    get {
      var lowerLeft = Camera.main.ScreenToWorldPoint(Vector3.zero);
      var topRight = Camera.main.ScreenToWorldPoint(new Vector3(
        Screen.width, Screen.height));
      return new Rect(
        lowerLeft.x, lowerLeft.y, topRight.x - lowerLeft.x,
        topRight.y - lowerLeft.y);
    }
  }

  protected override void Awake() {
    base.Awake();
    // GameManager.LoadGame must have set SelectedDrink first; otherwise drink.Controller throws a
    // NullReferenceException.
    var drink = GameManager.SelectedDrink;
    DrinkController = Instantiate(drink.Controller);
    
    DrinkController.DrinkEmptyed += controller => { DrinkEmtyed?.Invoke(); };
  }

  public void SpawnIngredient(Game.Ingredient ingredient) {
    // x is random within the middle half of the screen width (for a screen from -5 to 5, between
    // -2.5 and 2.5) and y is 0.3 above the top edge.
    Instantiate(ingredient,
      new Vector3(
        Random.Range(
          Rect.x + Rect.width / 4f,
          Rect.x + Rect.width * 3f / 4f),
        Rect.yMax + 0.3f),
      Quaternion.identity);
  }

  internal static event Action DrinkEmtyed;
}
