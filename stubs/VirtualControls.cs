// Stand-in for the virtual d-pad: the host sets its directions.
using UnityEngine;

public class VCDPadBase : MonoBehaviour
{
    public bool Left, Right, Up, Down;

    /// <summary>The active d-pad on the object with this name.</summary>
    public static VCDPadBase GetInstance(string name)
    {
        foreach (var o in Engine.objects)
            if (o.name == name && o.activeInHierarchy && o.GetComponent<VCDPadBase>() != null) return o.GetComponent<VCDPadBase>();
        return null;
    }
}
