using UnityEngine;

/// <summary>
/// Moves the player through pipes.
/// </summary>
public class PlayerTween : MonoBehaviour
{
    // The player comes out of the pipe's mouth, one unit above it when moving up, else below it
    public void MoveOutPipe(EntryPipe pipe, bool moveUp)
    {
        transform.position = pipe.transform.position + Vector3.up * (moveUp ? 1 : -1);
    }
}
