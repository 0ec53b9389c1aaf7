using UnityEngine;

/// <summary>
/// Keeps the player's progress in PlayerPrefs: level, lives, coins, score, checkpoint and whether
/// the level starts afresh.
/// </summary>
public class PrefManager
{
    public static int GetCurrentLevel()
    {
        return PlayerPrefs.GetInt("CurrentLevel", 1);
    }

    public static void SaveCurrentLevel(int level)
    {
        PlayerPrefs.SetInt("CurrentLevel", level);
    }

    public static void SaveCurrentLife(int life)
    {
        PlayerPrefs.SetInt("CurrentLife", life);
    }

    // A new life count for the next level: the same 6 lives a new game starts with
    public static void ResetLife()
    {
        SaveCurrentLife(6);
    }

    public static void SaveCurrentCoin(int coin)
    {
        PlayerPrefs.SetInt("CurrentCoin", coin);
    }

    public static void SaveCurrentScore(int score)
    {
        PlayerPrefs.SetInt("CurrentScore", score);
    }

    public static int GetCurrentCheckPoint()
    {
        return PlayerPrefs.GetInt("CurrentCheckPoint", 1);
    }

    public static void SaveCurrentCheckPoint(int checkPoint)
    {
        PlayerPrefs.SetInt("CurrentCheckPoint", checkPoint);
    }

    public static void StartingState(bool isStarting)
    {
        PlayerPrefs.SetInt("StartingState", isStarting ? 1 : 0);
    }
}
