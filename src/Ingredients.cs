/*
 * An editable asset that holds the ingredient list and enumerates it in the order it is
 * serialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Model;

using UnityEngine;

using Random = UnityEngine.Random;

[CreateAssetMenu]
public class Ingredients : ScriptableObject, IEnumerable<Ingredient> {
  [SerializeField] private List<Ingredient> _ingredients = new List<Ingredient>();

  public IEnumerator<Ingredient> GetEnumerator() =>
      _ingredients.GetEnumerator();

  /// <summary>
  /// The non-generic enumerator reuses the typed one.
  /// </summary>
  IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
