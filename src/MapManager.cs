/*
 * Switches the camera and scenery between a level's main map and a bonus area reached through
 * pipes. Start saves the CameraFollow bounds, so it must run before either setup call.
 * SetupBonusMap applies this map's bounds, hides the background, turns the camera background black
 * and moves the player out of startInEntry. SetupMainMap restores the saved bounds and background,
 * then moves the player out of returnOutEntry.
 */
using DG.Tweening;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public Vector2 cameraMinXAndY = Vector2.zero;
    public Vector2 cameraMaxXAndY = Vector2.zero;
    public GameObject background;

    private Vector2 previousCameraMinXAndY;
    private Vector2 previousCameraMaxXAndY;

    private CameraFollow cameraFolow;
    public EntryPipe startInEntry;
    public EntryPipe returnOutEntry;

    // Use this for initialization
    void Start()
    {
        cameraFolow = FindObjectOfType<CameraFollow>();
        previousCameraMinXAndY = cameraFolow.minXAndY;
        previousCameraMaxXAndY = cameraFolow.maxXAndY;
    }

    public void SetupBonusMap()
    {
        if (background != null)
        {
            background.SetActive(false);
        }
        else
        {
            Debug.LogError("You must assign Background for this map");
        }
        cameraFolow.maxXAndY = cameraMaxXAndY;
        cameraFolow.minXAndY = cameraMinXAndY;
        cameraFolow.GetComponent<Camera>().backgroundColor = Color.black;
        GameManager.Instance.PlayerTween.MoveOutPipe(startInEntry, false);
    }

    public void SetupMainMap()
    {
        cameraFolow.maxXAndY = previousCameraMaxXAndY;
        cameraFolow.minXAndY = previousCameraMinXAndY;

        if (background != null)
        {
            background.SetActive(true);

        }

        GameManager.Instance.PlayerTween.MoveOutPipe(returnOutEntry, true);
    }
}
