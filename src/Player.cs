using UnityEngine;

/// <summary>
/// The player's input, set by the HUD: "Down" flags are short presses, "Press" flags are held.
/// </summary>
public class Player : MonoBehaviour
{
    public bool keyLeftDown;
    public bool keyRightDown;
    public bool keyUpDown;
    public bool keyUpPress;
    public bool keyDownDown;
    public bool keyDownPress;
    public bool keyJumpDown;
    public bool keyJumpPress;
    public bool keyFireDown;
    public bool keyFirePress;
}
