/*
 * Loads the "Games" scene as soon as this object starts and initialises the Facebook SDK alongside
 * it. ChangeScene turns the loading UI on and launches the coroutine. The coroutine then drives
 * the progress bar from the real async progress each frame. Scene activation is held back until
 * progress reaches the ready threshold, and at that point the bar is filled and the switch is
 * allowed. The SDK's hide callback sets the time scale to 0 or 1 to pause or resume the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class LoadScene : MonoBehaviour
{
    private AsyncOperation sceneAO;
    [SerializeField]
    private GameObject loadingUI;
    [SerializeField]
    private UnityEngine.UI.Image loadingProgbar;
    [SerializeField]
    private UnityEngine.UI.Text loadingText;
    /// <summary>
    /// While allowSceneActivation is false, Unity's async load progress stops at 0.9, so reaching
    /// this value means loading has finished and only activation remains.
    /// </summary>
    private const float LOAD_READY_PERCENTAGE = 0.9f;

    void Start()
    {
        ChangeScene("Games");

        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    public void ChangeScene(string sceneName)
    {
        loadingUI.SetActive(true);
        loadingText.text = "LOADING...";
        StartCoroutine(LoadingSceneRealProgress(sceneName));
    }

    IEnumerator LoadingSceneRealProgress(string sceneName)
    {
        yield return new WaitForSeconds(0.1f);
        sceneAO = SceneManager.LoadSceneAsync(sceneName);
        // With activation off, the loop can keep updating the bar until the threshold is met;
        // otherwise the scene could switch before the bar ever fills.
        sceneAO.allowSceneActivation = false;

        while (!sceneAO.isDone)
        {
            loadingProgbar.fillAmount = sceneAO.progress;
            Debug.Log(sceneAO.progress);
            if (sceneAO.progress >= LOAD_READY_PERCENTAGE)
            {
                loadingProgbar.fillAmount = 1.0f;
                sceneAO.allowSceneActivation = true;
            }
            yield return null;
        }
    }
}
