/*
 * Sets up one game tile and handles its clicks. Assigning Config shows either the jackpot texts or
 * the time texts, and loads the icon from a URL or a local sprite path. Clicking asks for login or
 * launches the game. TaiXiu opens in place through HUDCanvas; every other game leaves the current
 * server connection and loads the SlotLobby scene. setTextHu animates the three jackpot amounts
 * from their previous values, and downloadScene loads an asset bundle, then re-enables the tile's
 * Button.
 */
using UnityEngine;
using Syrevia;
using System;
using Sfs2X.Entities.Data;
using UnityEngine.UI;
using Scripts.Network;
using TELRINIA.Utility;
using UnityEngine.Events;
using TELRINIA.Entities;

namespace TELRINIA.UI.Prefaps
{
    public class GameIcon : MonoBehaviour
    {
        public Image Icon;

        public Text txtJackpotCash;

        // Slot
        public Text txtHuNho;
        public Text txtHuVua;
        public Text txtHuLon;

        public Text txtTime;
        public Text txtTai;
        public Text txtXiu;

        public Image TimeDownImg;
        public Image TaiXiuImgShow;


        public GameObject btnDownload;
        public Image[] imgJackPot;
        public string url;

        /// <summary>
        /// Set only through the Config setter; Click and playGame read it, so it must be assigned
        /// before the tile is clicked.
        /// </summary>
        private GameConfig config;

        /// <summary>
        /// Last amounts passed to setTextHu, used as the start of the next count animation; they
        /// begin at 0, so the first call animates from zero.
        /// </summary>
        private double huNhoTemp;
        private double huVuaTemp;
        private double huLonTemp;

        /// <summary>
        /// Write-only. When jackpots are off, the three jackpot texts are swapped for the time and
        /// side texts plus the countdown image. Nothing here reverses that swap when a later config
        /// has isActiveHu set.
        /// </summary>
        public GameConfig Config
        {
            set
            {
                config = value;
                if (!config.isActiveHu)
                {
                    txtHuNho.gameObject.SetActive(false);
                    txtHuVua.gameObject.SetActive(false);
                    txtHuLon.gameObject.SetActive(false);
                    txtTime.gameObject.SetActive(true);
                    txtTai.gameObject.SetActive(true);
                    txtXiu.gameObject.SetActive(true);
                    this.TimeDownImg.gameObject.SetActive(true);
                }

                if (config.enableJackpot)
                {
                    txtJackpotCash.text = Syrevia.Commons.GetFriendlyNumber(config.jackpotCash);
                }

                string str = config.icon;
                // Icon values starting with "http" in any letter case are downloaded; anything
                // else is a resource path under Sprites/GameIcon/. For example, an empty icon with
                // name "Foo" loads "Sprites/GameIcon/icon_Foo".
                if (!string.IsNullOrEmpty(str) && str.ToLower().StartsWith("http"))
                {
                    StartCoroutine(Syrevia.Commons.LoadImage(Icon, str));
                }
                else
                {
                    if (string.IsNullOrEmpty(str))
                    {
                        str = string.Format("icon_{0}", config.name);
                        Debug.Log("Sprites/GameIcon/" + str);
                    }
                    StartCoroutine(Syrevia.Commons.LoadImage(Icon, "Sprites/GameIcon/" + str));
                }
            }
        }

        public void Click()
        {
            // A true "is_login_play_now" flag stops play and hands over to needLogin.
            if (UserData.GetBool("is_login_play_now", false) == true)
            {
              Syrevia.Commons.needLogin();
                return;
            }
            // A tile whose config carries a non-empty message does nothing on click.
            if (string.IsNullOrEmpty(config.message))
            {
                this.playGame(this.config.name);
            }
        }

        /// <summary>
        /// Each amount whose text differs from its plain integer string gets a CurrencyChange
        /// coroutine from the stored previous value to the new one. Then the texts are set to the
        /// formatted final values at once, and the new values become the next start points.
        /// </summary>
        public void setTextHu(int _nho, int _vua, int _lon)
        {
            if(txtHuNho.text != _nho.ToString())
            {
                StartCoroutine(Commons.CurrencyChange(txtHuNho, huNhoTemp, _nho, 0.5f));
            }

            if (txtHuVua.text != _vua.ToString())
            {
                StartCoroutine(Commons.CurrencyChange(txtHuVua, huVuaTemp, _vua, 0.5f));
            }

            if (txtHuLon.text != _lon.ToString())
            {
                StartCoroutine(Commons.CurrencyChange(txtHuLon, huLonTemp, _lon, 0.5f));
            }

            txtHuNho.text = Syrevia.Commons.GetFriendlyNumber(_nho);
            txtHuVua.text = Syrevia.Commons.GetFriendlyNumber(_vua);
            txtHuLon.text = Syrevia.Commons.GetFriendlyNumber(_lon);

            huNhoTemp = _nho;
            huVuaTemp = _vua;
            huLonTemp = _lon;
        }

        private void playGame(string gameName)
        {
            Debug.Log("Play game " + gameName);
            StaticData.nameLobby = gameName;
            if (gameName == "TaiXiu")
            {
                // TaiXiu opens through the HUDCanvas found in the scene and keeps the current
                // connection and scene.
                FindObjectOfType<HUDCanvas>().taiXiuOnClick();
                return;
            }
            StaticData.SELECTED_GAME = "Slot";
            // The connection is logged out, stripped of listeners, disconnected and then cleared,
            // in that order, before the scene change.
            ConnectionManager.Connection.Send(new Sfs2X.Requests.LogoutRequest());
            ConnectionManager.Connection.RemoveAllEventListeners();
            ConnectionManager.Connection.Disconnect();
            ConnectionManager.Connection = null;

            StaticData.SOUND_IS_PLAYING = gameName;
            AutoFade.SetLevelCurentPlay(gameName);
            AutoFade.LoadLevel("SlotLobby");
        }

        public void downloadScene()
        {
            // An empty url skips the download, leaving the Button and btnDownload as they are.
            if (url != string.Empty)
            {
                StartCoroutine(GameResourcesManager.instance.loadBundle(url, onFinish));
            }
                
        }

        /// <summary>
        /// Passed as the callback to loadBundle; it ignores the bundle, re-enables this tile's
        /// Button and hides btnDownload.
        /// </summary>
        void onFinish(AssetBundle bundle)
        {
            this.gameObject.GetComponent<Button>().interactable = true;
            this.btnDownload.SetActive(false);
        }
    }
}
