using UnityEngine;

/// <summary>
/// Keeps the camera on the player, inside minXAndY..maxXAndY.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public Vector2 minXAndY;
    public Vector2 maxXAndY;

    void LateUpdate()
    {
        Vector3 target = GameManager.Instance.Player.transform.position;
        transform.position = new Vector3(Mathf.Clamp(target.x, minXAndY.x, maxXAndY.x), Mathf.Clamp(target.y, minXAndY.y, maxXAndY.y), transform.position.z);
    }
}
