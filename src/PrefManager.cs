/*
 * Thin string wrappers over PlayerPrefs.
 */
using UnityEngine;

public static class PrefManager {
  public static void SetString(string key, string val) {
    PlayerPrefs.SetString(key, val);
  }

  /// <summary>
  /// Returns def when the key has never been set.
  /// </summary>
  public static string GetString(string key, string def = "") {
    return PlayerPrefs.GetString(key, def);
  }
}
