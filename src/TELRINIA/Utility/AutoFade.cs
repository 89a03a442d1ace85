/*
 * Loads scenes behind a fade through a lazily created singleton that survives scene changes. Each
 * LoadLevel overload refuses to start while a fade is running, records the scene name on the
 * instance and starts a coroutine. That coroutine asks the tagged Fading object to fade, waits the
 * returned duration, then begins an async scene load and clears the flag. The string-only overload
 * also shows a loading modal and sets a display label for the scene, and the instance additionally
 * stores a mini-game name for other code to read.
 */
using System.Collections;
using TELRINIA.UI.Prefaps;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRINIA.Utility
{
    public class AutoFade : MonoBehaviour
    {
        static AutoFade m_Instance;

        string m_LevelName = string.Empty;
        bool m_Fading;

        static private AutoFade Instance
        {
            get {
                // Creates a GameObject named AutoFade on first access, so any static member that
                // reaches Instance can create it.
                if (m_Instance == null) {
                    GameObject go = new GameObject("AutoFade");
                    m_Instance = go.AddComponent<AutoFade>();
                }
                return m_Instance;
            }
        }
        
        static public bool Fading
        {
            get { return Instance.m_Fading; }
        }	

        void Awake()
        {
            // Keeps this object, and the Fading prefab attached as its child, alive across scene
            // loads.
            DontDestroyOnLoad(this);
            GameObject go_fade = (GameObject)Instantiate(Resources.Load("Prefaps/Fading"));
            go_fade.transform.SetParent(this.transform);
        }

        /// <summary>
        /// Draws a full-screen quad in GL immediate mode: LoadOrtho maps 0..1 to the screen, and
        /// PushMatrix/PopMatrix restore the matrices afterwards.
        /// </summary>
        void DrawQuad(Color aColor, float aAlpha)
        {
            aColor.a	= aAlpha;
            GL.PushMatrix();

            GL.LoadOrtho();
            GL.Begin(GL.QUADS);
            GL.Color(aColor);
            GL.Vertex3(0, 0, -1);
            GL.Vertex3(0, 1, -1);
            GL.Vertex3(1, 1, -1);
            GL.Vertex3(1, 0, -1);
            GL.End();
            GL.PopMatrix();
        }

        string LevelNameMiniGame;
        IEnumerator Fade(float aFadeOutTime, float aFadeInTime, Color aColor)
        {
            // Needs an active object tagged FadeScene with a Fading component; BeginFade(1)
            // returns how long to wait before loading.
            var durationLoading = GameObject.FindGameObjectWithTag("FadeScene").GetComponent<TELRINIA.UI.Prefaps.Fading>().BeginFade(1);

            yield return new WaitForSeconds(durationLoading);

            // The flag is cleared once the async load has started, not when it finishes, so a new
            // LoadLevel can begin while the scene is still loading.
            SceneManager.LoadSceneAsync(m_LevelName);
            m_Fading = false;
            
            
        }

        void StartFade(float aFadeOutTime, float aFadeInTime, Color aColor)
        {
            // The flag is set before the coroutine starts, so a second call in the same frame is
            // rejected.
            m_Fading = true;
            StartCoroutine(Fade(aFadeOutTime, aFadeInTime, aColor));
        }

        /// <summary>
        /// Load level after a specific time
        /// </summary>
        /// <param name="aLevelName"></param>
        static public void LoadLevel(string aLevelName)
        {
            // A request made while a fade is running is dropped, not queued.
            if (Fading)
                return;

            TELRINIA.UI.Prefaps.ModalLoading.Show();

            Instance.m_LevelName = aLevelName;
            Instance.StartFade(0,0,Color.magenta);

            // The label is set right after the fade starts and before the scene load begins; names
            // other than the three listed get the default label.
            switch(aLevelName){
                case "Diamond":
                    StaticData.SCENE_GAME_PLAYING = "Công Thành";
                    break;
                case "HoaQua":
                    StaticData.SCENE_GAME_PLAYING = "Trộm Đào Tiên";
                    break;
                case "AiCap":
                    StaticData.SCENE_GAME_PLAYING = "Mở Quà";
                    break;
                default:
                    StaticData.SCENE_GAME_PLAYING = "Bốc Thăm";
                    break;
            }
        }

        /// <summary>
        /// Load level after a specific time
        /// </summary>
        /// <param name="aLevelName"></param>
        /// <param name="aFadeOutTime"></param>
        /// <param name="aFadeInTime"></param>
        /// <param name="aColor"></param>
        static public void LoadLevel(string aLevelName, float aFadeOutTime, float aFadeInTime, Color aColor)
        {
            if (Fading)
                return;

            Instance.m_LevelName = aLevelName;
            Instance.StartFade(aFadeOutTime, aFadeInTime, aColor);
        }

        /// <summary>
        /// Load level after a specific time
        /// </summary>
        /// <param name="aLevelIndex"></param>
        /// <param name="aFadeOutTime"></param>
        /// <param name="aFadeInTime"></param>
        /// <param name="aColor"></param>
        static public void LoadLevel(int aLevelIndex, float aFadeOutTime, float aFadeInTime, Color aColor)
        {
            if (Fading)
                return;

            // Turns a build index into a scene name, e.g. Assets/Scenes/HoaQua.unity becomes
            // HoaQua.
            Instance.m_LevelName = System.IO.Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(aLevelIndex));
            Instance.StartFade(aFadeOutTime, aFadeInTime, aColor);
        }

        static public void SetLevelCurentPlay(string name)
        {
            // The name is only stored here; the fading logic never reads it.
            Instance.LevelNameMiniGame = name;
        }

        static public string GetLevelCurentPlay()
        {
            return Instance.LevelNameMiniGame;
        }

        /// <returns>The level name</returns>
        static public string GetLevelName()
        {
            // Returns the last requested scene name, which stays set after the load.
            return Instance.m_LevelName;
        }
    }
}
