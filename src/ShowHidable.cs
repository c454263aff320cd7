using System;
using UnityEngine;

/// <summary>
/// A panel that shows and hides itself. Show activates the object and Hide deactivates it; each
/// passes through its animated state and runs completed at the end.
/// </summary>
public class ShowHidable : MonoBehaviour
{
    public ShowState State { get; private set; } = ShowState.Hide;

    public void Show(bool animate = true, Action completed = null)
    {
        State = ShowState.ShowAnimation;
        gameObject.SetActive(true);
        State = ShowState.Show;
        completed?.Invoke();
    }

    public void Hide(bool animate = true, Action completed = null)
    {
        State = ShowState.HideAnimation;
        gameObject.SetActive(false);
        State = ShowState.Hide;
        completed?.Invoke();
    }
}
