using UnityEngine;

/// <summary>
/// The level's hub: its player, the player's tween and whether the level is won.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public Player Player;
    public PlayerTween PlayerTween;
    public bool IsWin;

    void Awake()
    {
        Instance = this;
    }
}
