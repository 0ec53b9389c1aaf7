using UnityEngine;

/// <summary>
/// A pipe the player comes out of; its transform is the pipe's mouth.
/// </summary>
public class EntryPipe : MonoBehaviour
{
}
