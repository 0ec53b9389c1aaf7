using UnityEngine;

/// <summary>
/// A message with one button: the button closes the popup, then runs the callback.
/// </summary>
public class Popup : MonoBehaviour
{
    public UILabel message;
    public GameObject button;

    private System.Action<GameObject> onButtonClick;

    public void Show(string text, System.Action<GameObject> onButtonClick)
    {
        message.text = text;
        this.onButtonClick = onButtonClick;
    }

    public void OnButtonClick()
    {
        Destroy(gameObject);
        if (onButtonClick != null)
        {
            onButtonClick(button);
        }
    }
}
