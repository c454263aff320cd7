/*
 * Loading-screen view for SceneLoader. Init resets the slider and shows the panel, UpdateProgress
 * moves the slider, and OnFinished hides the panel half a second later.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class LoadingPannelScriptSim : MonoBehaviour, SceneLoader.ISceneLoaderListner {
  [SerializeField] private float timeBetweenNextSteps = 1.0f;
  [SerializeField] private int stepCount = 3;
  [SerializeField] private Slider slider;
  private string loadingStr;
  int loadingStrStep;
  private float elapsedTime;

  private void Update() {
    // The timer wraps back to zero once it passes timeBetweenNextSteps.
    elapsedTime += Time.deltaTime;
    if (elapsedTime > timeBetweenNextSteps) {
      elapsedTime = 0;
    }
  }

  public void Init(string loadingStr) {
    loadingStrStep = 0;
    elapsedTime = 0;
    this.loadingStr = loadingStr;
    slider.value = 0;
    gameObject.SetActive(true);
  }

  public void UpdateProgress(float progress) {
    slider.value = progress;
  }

  public void OnFinished() {
    // The 0.5 s delay keeps the finished bar on screen briefly before the panel is hidden.
    StartCoroutine(DisableGm());
  }

  IEnumerator DisableGm() {
    yield return new WaitForSeconds(.5f);
    gameObject.SetActive(false);
  }
}
