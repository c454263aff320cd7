/*
 * Persistent loader that shows a progress panel while scenes load asynchronously. The instance is
 * created on first use from the "LoadingCanvas" resource, or taken from an existing object in
 * Awake, and it survives scene changes so the loading coroutine can finish. LoadScene prepares the
 * listener and starts the async load. LoadTheScene then holds scene activation back and reports a
 * smoothed, never-decreasing progress to the listener until the new scene is active.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;

using Random = UnityEngine.Random;

public class SceneLoader : MonoBehaviour {
  public static SceneLoader _instance;
  [SerializeField] private LoadingPannelScriptSim loadingPannelScript;
  [SerializeField] private bool isShowInUnity;
  bool isInit;
  private float minTimeLoader = 1;
  private float elapsedTime;

  public static SceneLoader instance {
    get {
      if (_instance == null) {
        // Double-checked creation under a lock, so racing first calls instantiate one prefab.
        lock (obj) {
          if (_instance == null) {
            _instance = Instantiate(
              Resources.Load<GameObject>(
                "LoadingCanvas"),
              Vector3.zero,
              Quaternion.identity).GetComponent<SceneLoader>();
          }
        }
      }

      return _instance;
    }

    private set { _instance = value; }
  }

  public ISceneLoaderListner listner => loadingPannelScript;

  private void Awake() {
    if (_instance == null) {
      instance = this;
      // Keeping the loader alive lets LoadTheScene keep running after the old scene unloads.
      DontDestroyOnLoad(this);
    }
    else {
      if (_instance != this) {
        // Any later copy, such as one in a newly loaded scene, removes itself so only one instance
        // remains.
        Destroy(gameObject);
      }
    }
  }

  void Init() {
    if (isInit) {
      return;
    }

    isInit = true;
  }

  void Start() {
    Init();
  }

  public static void LoadScene(int index, string loadingTxt = "Loading") {
    instance.elapsedTime = 0;
    // In the editor, unless isShowInUnity is set, the index overload skips the loading panel and
    // loads the scene synchronously; the name overload has no such shortcut.
    if (!instance.isShowInUnity) {
      if (Application.platform == RuntimePlatform.WindowsEditor ||
          Application.platform == RuntimePlatform.OSXEditor ||
          Application.platform == RuntimePlatform.LinuxEditor) {
        SceneManager.LoadScene(index);
        return;
      }
    }

    instance.listner.Init(loadingTxt);
    // A time scale of zero would leave Time.deltaTime at 0, so elapsedTime in LoadTheScene would
    // never advance and the scene would never activate.
    Time.timeScale = 1f;
    var loadNextScene = SceneManager.LoadSceneAsync(index);
    instance.StartCoroutine(instance.LoadTheScene(loadNextScene));
  }

  public interface ISceneLoaderListner {
    void Init(string loadingTxt);
    void UpdateProgress(float progress);
    void OnFinished();
  }

  public static object obj = new object();

  IEnumerator LoadTheScene(AsyncOperation operation) {
    // With activation held back, Unity's progress stops at 0.9 until activation is allowed, which
    // is why 0.9 is treated as loaded below.
    operation.allowSceneActivation = false;
    float showingProgress = 0;
    float mProgressAt90 = -1;
    this.elapsedTime = 0;
    // Each load picks new timing values: the bar stalls at 15–50% during the real load, the scene
    // activates once normalized time reaches 0.93–0.99, and a full run of normalized time takes
    // 0.1–0.3 s.
    float maxLoadingAtStart = Random.Range(15f, 50f) / 100;
    float activateScene = Random.Range(.93f, .99f);
    this.minTimeLoader = Random.Range(.1f, .3f);
    while (!operation.isDone) {
      float normalizedProgress = elapsedTime / instance.minTimeLoader;
      // While loading, the bar follows real progress but holds at maxLoadingAtStart when time lags
      // behind it; every branch keeps the larger of the new and shown values, so the bar never
      // moves backwards.
      if (operation.progress < .9f && normalizedProgress > operation.progress) {
        showingProgress = operation.progress > showingProgress
            ? operation.progress
            : showingProgress;
        listner.UpdateProgress(showingProgress);
      }
      else if (operation.progress < .9f) {
        if (operation.progress < maxLoadingAtStart) {
          showingProgress = operation.progress > showingProgress
              ? operation.progress
              : showingProgress;
          listner.UpdateProgress(showingProgress);
        }
        else {
          showingProgress = maxLoadingAtStart > showingProgress
              ? maxLoadingAtStart
              : showingProgress;
          listner.UpdateProgress(showingProgress);
        }
      }
      else {
        if (mProgressAt90 == -1) {
          // Records the normalized time of the first frame after loading, which is where the final
          // stretch of the bar begins.
          mProgressAt90 = normalizedProgress;
        }

        if (normalizedProgress >= activateScene) {
          if (!operation.allowSceneActivation) {
            operation.allowSceneActivation = true;
          }

          listner.UpdateProgress(operation.progress > showingProgress
              ? operation.progress
              : showingProgress);
        }
        else {
          // Example: with a stall value of 0.3, start time 0.5 and time now 0.75, t is 0.5 and the
          // bar shows 0.3 + 70 × 0.5 / 100 = 0.65. This branch needs time below the activation
          // point, which is under 1, and time never falls below its start value, so the divisor
          // stays positive.
          var progress = maxLoadingAtStart + Mathf.Lerp(0, (100 - (maxLoadingAtStart * 100)),
            (normalizedProgress - mProgressAt90) / (1f - mProgressAt90)) / 100;
          showingProgress = progress > showingProgress
              ? progress
              : showingProgress;
          listner.UpdateProgress(showingProgress);
        }
      }

      elapsedTime += Time.deltaTime;
      yield return null;
      listner.UpdateProgress(99);
    }

    listner.OnFinished();
  }

  public static void LoadScene(string name, string loadingStr = "Loading") {
    instance.listner.Init(loadingStr);
    Time.timeScale = 1f;
    var loadNextScene = SceneManager.LoadSceneAsync(name);
    instance.StartCoroutine(instance.LoadTheScene(loadNextScene));
  }
}
