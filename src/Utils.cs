using UnityEngine;

/// <summary>
/// Shows the message popup and the pause.
/// </summary>
public class Utils
{
    public static void ShowPopup(string message, System.Action<GameObject> onButtonClick)
    {
        BPUtils.FindOrLoadResource<Popup>(typeof(Popup).Name).Show(message, onButtonClick);
    }

    // Game time stops under the pause popup, and its button lets it run again
    public static void ShowPause()
    {
        Time.timeScale = 0;
        ShowPopup("Paused", (button) =>
        {
            Time.timeScale = 1;
        });
    }
}
