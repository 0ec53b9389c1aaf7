// Stand-in for 2D Toolkit: sprites keep their sprite name and scale, text meshes their text.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public string spriteName;
    public Vector3 scale = Vector3.one;
    public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSprite : tk2dBaseSprite { }
public class tk2dSlicedSprite : tk2dBaseSprite { }
public class tk2dTextMesh : MonoBehaviour { public string text; }
public class tk2dUIItem : MonoBehaviour { }
