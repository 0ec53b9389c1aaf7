// Stand-in for the maker's utility library (BPUtils, BPNetworkUtils, BPDebug), doing their work:
// resources found or loaded, text and images downloaded with WWW, JSON read with Newtonsoft.Json.
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;

public static class BPUtils
{
    /// <summary>The active one in the scene, else a copy of the resource of that name.</summary>
    public static T FindOrLoadResource<T>(string name) where T : Component
    {
        var found = Object.FindObjectOfType<T>();
        return found ? found : ((GameObject)Object.Instantiate(Resources.Load(name))).GetComponent<T>();
    }
}

public static class BPNetworkUtils
{
    /// <summary>The host sets it false to play offline.</summary>
    public static bool IsNetworkAvailable { get; set; } = true;

    public static IEnumerator DownloadTxt<T>(string url, System.Action<T> onSuccess, System.Action<string> onError)
    {
        BPDebug.LogMessage("Downloading " + url);
        var www = new WWW(url);
        yield return www;
        string error = www.error;
        T result = default(T);
        if (error == null)
        {
            try { result = JsonConvert.DeserializeObject<T>(www.text); }
            catch (JsonException e) { error = e.Message; }
        }
        if (error != null) onError(error);
        else onSuccess(result);
    }

    public static IEnumerator DownloadImage(UITexture texture, string url, System.Action onDone)
    {
        var www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            BPDebug.LogMessage(www.error);
            yield break;
        }
        texture.mainTexture = www.texture;
        onDone();
    }
}

public static class BPDebug
{
    public static void LogMessage(string message) { Debug.Log(message); }
}
