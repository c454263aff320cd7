/// <summary>
/// Visibility states, with animating phases between shown and hidden.
/// </summary>
public enum ShowState
{
    ShowAnimation,
    Show,
    HideAnimation,
    Hide
}
