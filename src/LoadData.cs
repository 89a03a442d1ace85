/*
 * Runs the startup loading screen. It first asks the server for the game app config and copies the
 * known keys into Config and StaticData. It then prepares GameResourcesManager and downloads new
 * asset bundles one after another. Finally it hides the loading panel and creates a persistent HUD
 * canvas. Update draws the bar and text from gameState, which the coroutines move from Loading to
 * Downloading or Finish. OnFinish is the callback for each bundle: it keeps the HUD bundle and
 * starts the game after the last one. The Facebook SDK is set up alongside this from Start.
 */
using DG.Tweening;
using Facebook.MiniJSON;
using Facebook.Unity;
using Syrevia;
using TELRINIA.Entities;
using TELRINIA.Utility;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class LoadData : MonoBehaviour
{
    /// <summary>
    /// Update reads this state. It stays Loading until the config reply arrives and the manager is
    /// ready, then becomes Downloading if bundles are new, otherwise Finish.
    /// </summary>
    private enum State
    {
        Loading,
        Downloading,
        Finish
    }

    [SerializeField]
    private Image loadingProgbar;
    [SerializeField]
    private Text loadingText;
    [SerializeField]
    private GameObject objLoading;

    /// <summary>
    /// Once true, Update stops changing the text and bar, so the fade in startGame is not
    /// overwritten.
    /// </summary>
    private bool isFinish;
    private float totalProgress;
    /// <summary>
    /// Copy of totalProgress taken when downloading starts and again after each finished bundle.
    /// The Downloading progress is added on top of it.
    /// </summary>
    private float curProgress;
    private int total, totalNew;
    /// <summary>
    /// Raised before each loadBundle call, so it is 1 while the first bundle loads. OnFinish
    /// compares it with totalNew.
    /// </summary>
    private int curAssetIndex;

    /// <summary>
    /// Kept when a downloaded bundle is named "hudcanvas", so initHUD can use it without loading it
    /// again.
    /// </summary>
    private AssetBundle initBundle;

    // Variables for loading progress
    State gameState;
    /// <summary>
    /// In the Loading state, count rises by one each frame and is divided by progressFactor. For
    /// example, 300 frames gives a bar at 0.3.
    /// </summary>
    private int count = 0;
    private float progressFactor = 1000;
    private void Start()
    {
        gameState = State.Loading;
        // Init request data
        loadData();

        // Init FaceBook sdk
        if (!FB.IsInitialized)
        {
            // InitCallback activates the app once the SDK is ready. OnHideUnity pauses game time
            // while the game is hidden.
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
    }
    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
    }
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // A timeScale of 0 also makes Time.deltaTime zero, which holds the fade loop in
            // startGame until the game is shown again.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    private void loadData()
    {
        ClientInfo ci = new ClientInfo();
        string buildInfo = ci.buildInfo;
        Debug.Log(buildInfo);

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Time", Time.timeSinceLevelLoad.ToString());
        param.Add("buildInfo", buildInfo);
        // This callback runs when the request ends. A null or empty error counts as success.
        StartCoroutine(Commons.GetDataAPI(Commons.URLEndpoint.Main, "cms/get-game-app-config", param, www =>
        {
            if (www.error == null || www.error == String.Empty)
            {
                Debug.Log(www.downloadHandler.text);
                IDictionary json = (IDictionary)Json.Deserialize(www.downloadHandler.text);
                IDictionary dataJson = (IDictionary)json["data"];
                if (dataJson != null)
                {
                    if (dataJson.Contains("email"))
                    {
                        Config.KW_CONTACT_EMAIL = dataJson["email"].ToString();
                    }
                    if (dataJson.Contains("hotLine"))
                    {
                        Config.KW_CONTACT_PHONE = dataJson["hotLine"].ToString();
                    }
                    if (dataJson.Contains("fanpage"))
                    {
                        Config.KW_FANPAGE = dataJson["fanpage"].ToString();
                    }
                    if (dataJson.Contains("appInReview"))
                    {
                        // The text is compared with "true" ignoring case, so any other value, such
                        // as "1", gives false.
                        StaticData.APP_IN_REVIEW = dataJson["appInReview"].ToString().ToLower().Equals("true");
                    }
                    if (dataJson.Contains("cardBuyEnable"))
                    {
                        // int.Parse throws on text that is not an integer. That ends the callback
                        // before bundle loading starts.
                        StaticData.CARD_BUY_ENABLED = int.Parse(dataJson["cardBuyEnable"].ToString());
                    }
                    if (dataJson.Contains("cardChargeEnable"))
                    {
                        StaticData.CARD_CHARGE_ENABLE = int.Parse(dataJson["cardChargeEnable"].ToString());
                    }
                    if (dataJson.Contains("itemBuyEnable"))
                    {
                        StaticData.ITEM_BUY_ENABLE = int.Parse(dataJson["itemBuyEnable"].ToString());
                    }
                    if (dataJson.Contains("smsEnable"))
                    {
                        StaticData.SMS_ENABLE = int.Parse(dataJson["smsEnable"].ToString());
                    }
                    if (dataJson.Contains("brokersEnable"))
                    {
                        StaticData.BROKER_ENABLE = dataJson["brokersEnable"].ToString().ToLower().Equals("true");
                    }
                    if (dataJson.Contains("iapEnable"))
                    {
                        StaticData.IAP_ENABLE = dataJson["iapEnable"].ToString().ToLower().Equals("true");
                    }
                }
                // Bundle loading starts after any successful response; without a "data" object
                // the switches keep their defaults, as with a missing key.
                StartCoroutine(initBundleManager());
            }
            else
            {
                // No retry follows. gameState stays Loading, so the bar keeps creeping up behind
                // the dialog.
                TELRINIA.UI.Prefaps.ModalDialogInstance.Init()
                .Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
            }
        }));
    }

    /// <summary>
    /// The manager is only initialized when its manifest is still missing. After that,
    /// totalNewBundle chooses between downloading and finishing.
    /// </summary>
    private IEnumerator initBundleManager()
    {
        // Init bundle manager
        if (GameResourcesManager.instance.bundleManifest == null)
        {
            yield return StartCoroutine(GameResourcesManager.instance.Initialize());
        }
        totalNew = GameResourcesManager.instance.totalNewBundle;
        if (totalNew > 0)
        {
            gameState = State.Downloading;
            // Download progress continues from where the connecting bar stopped. For example,
            // after 400 frames it starts at 0.4.
            curProgress = totalProgress;
            StartCoroutine(startDownloadBundle());
        }
        else
        {
            gameState = State.Finish;
            StartCoroutine(startGame());
        }
        Debug.Log(total + "/" + totalNew);
    }
    /// <summary>
    /// Each yield waits for one loadBundle coroutine, so bundles download one at a time in the
    /// order of arrBundle.
    /// </summary>
    private IEnumerator startDownloadBundle()
    {
        var downloadList = GameResourcesManager.instance.arrBundle;
        foreach (var name in downloadList)
        {
            curAssetIndex++;
            var downloadCoroutine = GameResourcesManager.instance.loadBundle(name, OnFinish);
            var coDownload = StartCoroutine(downloadCoroutine);
            yield return coDownload;
        }
    }
    /// <summary>
    /// If the HUD bundle was not captured during download, the method loads it first. It then
    /// creates the "HUDCanvas" asset, names it without the "(Clone)" suffix and keeps it across
    /// scene loads.
    /// </summary>
    private IEnumerator initHUD(string hudName)
    {
        if (initBundle == null)
        {
            var downloadCoroutine = GameResourcesManager.instance.loadBundle(hudName, (bundle) =>
            {
                GameObject inst = (GameObject)Instantiate(bundle.LoadAsset("HUDCanvas"));
                inst.name = "HUDCanvas";
                DontDestroyOnLoad(inst);
            });
            yield return StartCoroutine(downloadCoroutine);
        }
        else
        {
            GameObject inst = (GameObject)Instantiate(initBundle.LoadAsset("HUDCanvas"));
            inst.name = "HUDCanvas";
            DontDestroyOnLoad(inst);
        }
    }

    #region Download Functions
    void OnFinish(AssetBundle bundle)
    {
        // A null bundle is ignored and not counted. If the last bundle comes back null, this
        // callback will not call startGame.
        if (bundle != null)
        {
            curProgress = totalProgress;
            if (bundle.name == "hudcanvas")
            {
                initBundle = bundle;
            }
            if (curAssetIndex >= totalNew)
            {
                StartCoroutine(startGame());
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        Debug.Log(GameResourcesManager.instance.currentProgress);
        if (!isFinish)
        {
            switch (gameState)
            {
                case State.Loading:
                    loadingText.text = "Kết nối...";
                    count++;
                    totalProgress = count / progressFactor;
                    loadingProgbar.fillAmount = totalProgress;
                    break;
                case State.Downloading:
                    // totalNew is above zero in this state, so the division is safe. For example,
                    // curProgress 0.4, bundle 2 of 4 and currentProgress 0.5 give 0.4 + 0.5 × 0.5
                    // = 0.65. The sum can pass 1, which the else branch shows as 100%.
                    totalProgress = curProgress + ((float)curAssetIndex / totalNew * GameResourcesManager.instance.currentProgress);
                    if (totalProgress < 1)
                    {
                        loadingText.text = "Cập nhật " + Mathf.FloorToInt(totalProgress * 100) + "%...";
                        loadingProgbar.fillAmount = totalProgress;
                    }
                    else
                    {
                        loadingText.text = "Cập nhật 100%";
                        loadingProgbar.fillAmount = 1;
                    }
                    break;
                case State.Finish:
                    loadingText.text = "Hoàn thành!";
                    isFinish = true;
                    break;
                default:
                    loadingText.text = "Hoàn thành!";
                    isFinish = true;
                    break;
            }
        }
    }

    IEnumerator startGame()
    {
        // isFinish is set first so Update stops writing the bar during the fade.
        loadingText.text = "Hoàn thành!";
        isFinish = true;
        // Make a short fading effect
        for (float t = 0.0f; t < 1.5f; t += Time.deltaTime)
        {
            // Lerp clamps t, so after one second delta stays at 1 for the last half second of the
            // 1.5-second loop.
            float delta = Mathf.Lerp(0.0f, 1.0f, t);
            loadingProgbar.fillAmount = count / progressFactor + delta;
            yield return null;
        }
        // The loading panel is hidden before the HUD is created.
        objLoading.SetActive(false);
        yield return StartCoroutine(initHUD("hudcanvas"));
    }
    #endregion
}
