/*
 * Fetches the platform's AssetBundle manifest from a base URL built from Config, counts its
 * bundles, and lists the non-scene bundles whose manifest hash is not yet in Unity's cache. The
 * Initialize coroutine must finish before loadBundle or isVersionCache runs, because both read
 * bundleManifest and BaseDownloadingURL. The loadBundle overloads fetch one bundle through the
 * cache and publish its progress in currentProgress, which other code can poll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using UnityEngine.Networking;
using TELRINIA.Utility;

public class GameResourcesManager : MonoBehaviour
{
    public AssetBundleManifest bundleManifest;

    public string BaseDownloadingURL = string.Empty;

    public int totalBundle;
    public int totalNewBundle;

    public int curBundle;
    /// <summary>
    /// Both loadBundle overloads write this one field, from 0 to 1, so it shows whichever download
    /// updated it last.
    /// </summary>
    public float currentProgress;

    public List<string> arrBundle = new List<string>();

    public static GameResourcesManager instance = null;

    void Start()
    {
        instance = this;
    }


    public IEnumerator Initialize()
    {
        DontDestroyOnLoad(this.gameObject);

        this.InitSourceURL();

        // BaseDownloadingURL already ends in the platform name and a slash, so the manifest is
        // requested at a path whose last two segments are both the platform name.
        string url = this.BaseDownloadingURL + Utility.GetPlatformName();

        Debug.Log(url);

        WWW wwwManifest = new WWW(url);
        yield return wwwManifest;

        // On any error nothing is set: bundleManifest stays null and the counts stay as they were.
        if (wwwManifest.error == null || wwwManifest.error == string.Empty)
        {
            bundleManifest = wwwManifest.assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");

            this.totalBundle = bundleManifest.GetAllAssetBundles().Length;

            Debug.Log("totalBundle " + totalBundle);

            foreach (var assetBundleName in bundleManifest.GetAllAssetBundles())
            {
                if (!assetBundleName.EndsWith("scene"))
                {
                    // The cache key is the full bundle URL plus its manifest hash, the same pair
                    // that loadBundle and isVersionCache build, so a bundle listed here is one
                    // that loadBundle would download.
                    if (!Caching.IsVersionCached(this.BaseDownloadingURL + assetBundleName, bundleManifest.GetAssetBundleHash(assetBundleName)))
                    {
                        this.totalNewBundle++;
                        this.arrBundle.Add(assetBundleName);
                    }
                }
            }
        }
    }

    public void InitSourceURL()
    {
        if (!Config.SLOT_BUNDLE_URL.EndsWith("/"))
        {
            // Appends to Config.SLOT_BUNDLE_URL itself, so later readers also see the slash; "x"
            // becomes "x/" and then "x/" plus the platform name and a slash.
            Config.SLOT_BUNDLE_URL += "/";
        }

        BaseDownloadingURL = Config.SLOT_BUNDLE_URL + Utility.GetPlatformName() + "/";
    }

    public void SetSourceAssetBundleURL(string absolutePath)
    {
        if (!absolutePath.EndsWith("/"))
        {
            absolutePath += "/";
        }

        BaseDownloadingURL = absolutePath + Utility.GetPlatformName() + "/";
    }

    public IEnumerator loadBundle(string bundleName)
    {
        WWW download = null;

        string url = this.BaseDownloadingURL + bundleName;

        download = WWW.LoadFromCacheOrDownload(url, this.bundleManifest.GetAssetBundleHash(bundleName), 0);

        while (!download.isDone)
        {
            this.currentProgress = download.progress;
            yield return null;
        }

        this.currentProgress = 1f;
        // This overload only fills the cache; the bundle is never handed to a caller.
        download.Dispose();
    }

    public IEnumerator loadBundle(string bundleName, Action<AssetBundle> OnFinish)
    {
        WWW download = null;

        string url = this.BaseDownloadingURL + bundleName;

        download = WWW.LoadFromCacheOrDownload(url, this.bundleManifest.GetAssetBundleHash(bundleName), 0);

        while (!download.isDone)
        {
            this.currentProgress = download.progress;
            yield return null;
        }

        this.currentProgress = 1f;

        if (download != null)
        {
            // The callback receives the bundle before Dispose runs.
            OnFinish(download.assetBundle);
        }
        else
        {
            OnFinish(null);
        }
        download.Dispose();
    }

    public bool isVersionCache(string bundleName)
    {
        return Caching.IsVersionCached(this.BaseDownloadingURL + bundleName, this.bundleManifest.GetAssetBundleHash(bundleName));
    }
}
