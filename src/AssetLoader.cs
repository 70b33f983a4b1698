using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a game's scene and hands its root object to the listeners of onDownloadSuccess.
/// The games are built in, so there is no asset bundle to download: the bundle name is only
/// kept for the callers.
/// </summary>
public class AssetLoader : MonoBehaviour
{
    private static AssetLoader assetLoader;

    public event Action<GameObject> onDownloadSuccess;

    public static AssetLoader Instance
    {
        get
        {
            if (assetLoader == null)
            {
                assetLoader = FindObjectOfType<AssetLoader>();
            }
            return assetLoader;
        }
    }

    void Awake()
    {
        assetLoader = this;
    }

    public IEnumerator DownloadAsset(string bundle, string sceneName)
    {
        Debug.Log("Loading " + bundle + "/" + sceneName);
        AsyncOperation load = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        while (!load.isDone)
        {
            yield return null;
        }

        // The newest root is the one just loaded; an earlier load of the same scene may still
        // hold its own.
        GameObject[] roots = SceneManager.GetSceneByName(sceneName).GetRootGameObjects();
        GameObject game = roots[roots.Length - 1];
        if (onDownloadSuccess != null)
        {
            onDownloadSuccess(game);
        }
    }
}
