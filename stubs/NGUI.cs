// Stand-in for NGUI: the widgets keep the state the game sets; UIPopupList raises onChange.
using System.Collections.Generic;
using UnityEngine;

public class UISprite : MonoBehaviour { public string spriteName; }
public class UILabel : MonoBehaviour { public string text; }
public class UITexture : MonoBehaviour { public Texture mainTexture; }
public class UIGrid : MonoBehaviour { public bool repositionNow; }

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mSelected;

    /// <summary>Choosing an item raises onChange with current set to this list.</summary>
    public string value
    {
        get { return mSelected; }
        set
        {
            mSelected = value;
            current = this;
            foreach (var d in onChange.ToArray()) d.callback();
            current = null;
        }
    }
}

public class EventDelegate
{
    public delegate void Callback();
    public Callback callback;

    public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate { callback = callback }); }
}

public class Localization : MonoBehaviour
{
    public static Localization instance { get { return FindObjectOfType<Localization>(); } }
    public TextAsset[] languages;
    string mLanguage;

    /// <summary>Only a language that the languages hold can be chosen.</summary>
    public string currentLanguage
    {
        get { return mLanguage; }
        set { foreach (var l in languages) if (l != null && l.name == value) mLanguage = value; }
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}
