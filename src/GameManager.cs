/*
 * Stores the chosen drink for LevelManager to read, then loads the "Game" scene.
 */
using Model;

using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager> {
  public static IDrink SelectedDrink { get; private set; }

  public static void LoadGame(IDrink drink) {
    SelectedDrink = drink;
    SceneManager.LoadScene("Game");
  }
}
