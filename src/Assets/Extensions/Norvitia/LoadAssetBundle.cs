/*
 * Starts a WWW download for a given path through a coroutine and hands back the request.
 */
using System.Collections;

using UnityEngine;

public class LoadAssetBundle : MonoBehaviour
{
    public WWW download;
    public string thePath = string.Empty;

    public LoadAssetBundle()
    {
    
    }

    public WWW GetWww(string path)
    {
        this.thePath = path;

        this.StartCoroutine(WwwLoad());

        // StartCoroutine runs WwwLoad up to its first yield, and that line assigns download, so
        // this returns the new request while it is still loading.
        return download;
    }

    private IEnumerator WwwLoad()
    {
		yield return download = new WWW(thePath);
    }
}
