/*
 * Registers the prefabs assigned in the inspector into a static name-to-Transform dictionary
 * during Awake, so other code can fetch them by name. Being static, the dictionary keeps its
 * entries across scene loads. Instance searches the scene for the component on every access.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefabManager : MonoBehaviour
{
    public static Dictionary<string, Transform> Prefabs = new Dictionary<string, Transform>();
    public Transform[] prefabReferences;

    private static PrefabManager mInstance = null;

    public static PrefabManager Instance
    {
        get
        {
            mInstance = FindObjectOfType<PrefabManager>();
            return mInstance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        foreach (Transform p in prefabReferences)
        {
            // A Transform that is already registered, such as after a second Awake, is skipped.
            if (!Prefabs.ContainsValue(p))
            {
                Prefabs.Add(p.name, p);
            }
        }
    }
}
