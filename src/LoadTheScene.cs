/*
 * Starts loading the configured scene through SceneLoader as soon as this object starts.
 */
using UnityEngine;

public class LoadTheScene : MonoBehaviour {
  [SerializeField] private string _sceneName;

  private void Start() {
    SceneLoader.LoadScene(_sceneName, "Loading");
  }
}
