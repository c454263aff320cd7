/*
 * Holds the drink and ingredient assets and applies a timed unlock to drinks. Drinks wraps each
 * drink in DrinkDecorator, whose Locked stays true until the drink has been unlocked within the
 * last 30 minutes. The unlock time is stored as ticks in preferences under "Lock-" plus the id.
 */
using System;
using System.Linq;

using Model;

using UnityEngine;
using UnityEngine.SceneManagement;

using Random = UnityEngine.Random;

public class ResourceManager : Singleton<ResourceManager> {
  [SerializeField] private Drinks _drinks;
  [SerializeField] private Ingredients _ingredients;
  public static event Action<IDrink> DrinkUnLocked;

  public static System.Collections.Generic.IEnumerable<IDrink>
      Drinks => Instance._drinks.Select(drink => (IDrink) new DrinkDecorator(drink));

  public static System.Collections.Generic.IEnumerable<Ingredient> Ingredients =>
      Instance._ingredients;

  public static bool IsDrinkLock(string id) {
    // Searches the undecorated list, because a decorated drink's Locked calls back into this
    // method and would otherwise recurse without end.
    var drink = Instance._drinks.FirstOrDefault(d => d.Id == id);
    if (drink != null && drink.Locked) {
      var tmp = "Lock-" + id;
      // With no saved time the default is DateTime.MinValue, so the elapsed time is huge and the
      // drink counts as locked.
      long t = long.Parse(PrefManager.GetString(tmp, DateTime.MinValue.Ticks.ToString()));
      var lockTime = new DateTime(t);
      // True once more than 30 minutes have passed since the unlock; an unlock 10 minutes ago
      // gives false.
      return (DateTime.Now - lockTime).TotalMinutes > 30;
    }

    return false;
  }

  public static void UnlockDrinkForThirtyMinutes(string id) {
    // The lookup returns the decorated drink, so only drinks that are currently locked get a new
    // unlock time and raise DrinkUnLocked.
    var drink = GetDrinkById(id);
    if (drink != null && drink.Locked) {
      PrefManager.SetString("Lock-" + id, DateTime.Now.Ticks.ToString());
      DrinkUnLocked?.Invoke(drink);
    }
  }

  public static IDrink GetDrinkById(string id) {
    return Drinks.FirstOrDefault(drink => drink.Id == id);
  }

  private struct DrinkDecorator : IDrink {
    private readonly IDrink _drink;
    public DrinkController Controller => _drink.Controller;
    public string Id => _drink.Id;
    /// <summary>
    /// Locked only when the asset itself is locked and its timed unlock has expired.
    /// </summary>
    public bool Locked => _drink.Locked && IsDrinkLock(Id);
    public string Name => _drink.Name;
    public Sprite Icon => _drink.Icon;

    public DrinkDecorator(IDrink drink) {
      _drink = drink;
    }
  }
}
