/*
 * Runs the lobby that lists the games. It opens or reuses a SmartFox client, logs into the zone
 * with a game login code, and builds game icons from the login reply. Later extension responses
 * update the HUD: cash, the wheel badge, the mini tai-xiu tile, broadcasts, the gold-time icon and
 * the jackpot markers. Control runs Awake → CreateConnection → OnConnection → SendLoginRequest →
 * OnLogin; OnLoginError retries once through RequestGameLoginCode and then falls back to
 * RequestGame. State is shared through StaticData, the HUDCanvas.Instance singleton, PlayerPrefs
 * and UserData, and CheckEnable applies the feature flags that loadData fetches.
 */
using Facebook.MiniJSON;
using Syrevia;
using Syrevia.Game;
using TELRINIA.Entities;
using TELRINIA.UI.Login;
using TELRINIA.UI.Prefaps;
using TELRINIA.Utility;
using Scripts.Network;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Syrevia.ChatPopup;

namespace TELRINIA.UI.Game
{
    /// <summary>
    /// Unity calls Awake, then OnEnable, then Start. OnEnable and OnDisable run again each time the
    /// object is toggled, so the HUD layout they set can be reapplied many times, while Awake and
    /// Start run once per instance.
    /// </summary>
    public class GamesController : MonoBehaviour
    {
        /// <summary>
        /// Parent of the instantiated game icons. SetIemHu walks its children in sibling order and
        /// picks child 0, 1 or 2 by room name. The order in which OnLogin creates icons therefore
        /// decides which icon gets each jackpot marker: active configured games come first and the
        /// tai-xiu tile comes last.
        /// </summary>
        public RectTransform PanelGameList;
        /// <summary>
        /// Broadcast ticker root. CheckEnable hides it while APP_IN_REVIEW is true and shows it
        /// otherwise.
        /// </summary>
        public GameObject BroadCast;
        public GameObject Login;
        /// <summary>
        /// The SmartFox client this component listens on. JoinOtherZone replaces it, BackToLogin
        /// sets it to null and GetStatea overwrites it from ConnectionManager. FixedUpdate skips
        /// event processing while it is null.
        /// </summary>
        private SmartFox sfs;
        /// <summary>
        /// Retry budget for OnLoginError. A new login code is requested only while this is 0, and
        /// nothing in this class sets it back, so each component instance makes at most one
        /// automatic retry.
        /// </summary>
        private int retryLoginCount;
        private int invitationPort = Config.SFS_DEFAULT_TCP_PORT;
        private int invitationRoomID = -1;
        private string invitationGameServerId = string.Empty;
        private string zoneName = string.Empty;
        /// <summary>
        /// Parity gate for LogoutClick: an even value opens the logout confirmation, and an odd
        /// value is only incremented.
        /// </summary>
        int cout = 0;


        public Image[] ListImgEvent;
        /// <summary>
        /// Jackpot badge sprites, indexed by a jackpot event's value minus 2. Value 2 uses element
        /// 0 and value 4 uses element 2. Values below 2, or at Length + 2 and above, fall outside
        /// the array.
        /// </summary>
        public Sprite[] ListImgJackpot;

        Image BG;

        /// <summary>
        /// Result sprites for the tai-xiu tile. GLOBAL_MESSAGE uses taiShowImg when SCORE is above
        /// 10 and xiuSHowImg otherwise, so a score of 11 shows the first and 10 shows the second.
        /// </summary>
        public Sprite taiShowImg;
        public Sprite xiuSHowImg;

        private void Awake()
        {
            Debug.Log("awake game");
            StaticData.SOUND_IS_PLAYING = "Games";

            // The shared connection is cleared before the client is chosen. Whichever client ends
            // up in sfs is published back to ConnectionManager only when OnConnection reports a
            // successful connect.
            ConnectionManager.Connection = null;
            if (ConnectionManager.IsInitialized)
            {
                sfs.RemoveAllEventListeners();
                sfs = ConnectionManager.Connection;
            }
            else
            {
                // A fresh client has no listeners and no connection. CreateConnection attaches the
                // handlers to it and, because the client is not connected, starts the connect
                // sequence.
                sfs = new SmartFox();
            }

            StaticData.CheckChangeScene = true;
            // CreateConnection registers every handler before it calls Connect, so the CONNECTION
            // and LOGIN results always find a listener.
            CreateConnection();
            // Only the first argument of setVolume follows the background-sound setting: 1 when
            // the sound is on, 0 when it is off.
            if (StaticData.SOUND_BACKGROUND_ON)
                HUDCanvas.Instance.setVolume(1f, 0, 0);
            else
                HUDCanvas.Instance.setVolume(0f, 0, 0);
        }

        private void Start()
        {
            // Set before checkSetEnable starts, so SetEnable, which runs later, sees the lobby
            // flag and keeps the exit button hidden for play-now sessions.
            StaticData.IN_SCENE_GAMES = true;
            if (UserData.GetBool("is_login_play_now", false))
            {
                HUDCanvas.Instance.btnThoat.SetActive(false);
            }
            else
            {
                HUDCanvas.Instance.LoadAvataIcon();
            }
            // The HUD's parent may not be active yet when Start runs, so the coroutine defers
            // SetEnable until it is.
            StartCoroutine(checkSetEnable());

            // Marks that no game is being played and hides the reward-table, ranking and
            // jackpot-text HUD elements while the lobby is shown.
            StaticData.IN_GAME_PLAY = false;
            HUDCanvas.Instance._btn_BangThuong.SetActive(false);
            HUDCanvas.Instance._btn_XepHang.SetActive(false);
            HUDCanvas.Instance.HuText.gameObject.SetActive(false);

            // Queues a looping broadcast onto the ticker with Normal type and priority, no event
            // id and a repeat count of 1.
            TextRunnerLoop.Instance.AddBroadCast("Chào mừng Bạn đến với Vua Phát Lộc.", LifeCycle.Loop, BroadcastType.Normal, BroadcastPriority.Normal, string.Empty, 1);
            // Applies the feature flags already held in StaticData. loadData calls CheckEnable
            // again once the server's app config arrives, and those later values win.
            CheckEnable();
            // The change-password button is shown only for sessions that are neither Facebook nor
            // play-now logins, which leaves username and password logins.
            if (UserData.GetBool("is_login_fb", false) || UserData.GetBool("is_login_play_now", false))
            {
                HUDCanvas.Instance.btnChangerPass.SetActive(false);
            }
            else
            {
                HUDCanvas.Instance.btnChangerPass.SetActive(true);
            }

            // Arriving with login_to_games set forces the HUD visible at normal scale and resets
            // the flag to "0". It also destroys every entry in the chat message panel, so the chat
            // list starts empty.
            if (UserData.GetBool("login_to_games", false))
            {
                HUDCanvas.Instance.gameObject.SetActive(true);
                HUDCanvas.Instance.gameObject.transform.localScale = new UnityEngine.Vector3(1, 1, 1);

                UserData.SetString("login_to_games", "0");
                foreach (Transform child in HUDCanvas.Instance.ChatDialog.gameObject.GetComponent<ChatPopupManager>().listMessagePanel.transform)
                {
                    GameObject.Destroy(child.gameObject);
                }
            }
        }

        /// <summary>
        /// Checks about once per frame, waiting Time.deltaTime between checks, until the HUD
        /// canvas's parent is active in the hierarchy. It then runs SetEnable once and ends.
        /// Because it is a coroutine on this component, it stops early if this GameObject is
        /// deactivated or destroyed.
        /// </summary>
        IEnumerator checkSetEnable()
        {
            while (true)
            {
                if (HUDCanvas.Instance.transform.parent.gameObject.activeInHierarchy)
                {
                    SetEnable();
                    yield break;
                }
                else
                    yield return new WaitForSeconds(Time.deltaTime);
            }
        }

        /// <summary>
        /// Switches the HUD between two layouts, keyed on the UserData flag is_login_play_now. The
        /// play-now layout shows the login, register and Facebook buttons and hides the
        /// ObjectHideOnPlayNow group. The logged-in layout does the reverse and also starts the
        /// light animation. Both layouts show the ads button and the open chat panel in the same
        /// way.
        /// </summary>
        private void SetEnable()
        {
            Debug.Log("--------------------------------------------------------------------- PlayNow: " + UserData.GetBool("is_login_play_now", false));
            if (UserData.GetBool("is_login_play_now", false))
            {
                HUDCanvas.Instance.ObjectHideOnPlayNow.SetActive(false);
                HUDCanvas.Instance.btnDangNhap.gameObject.SetActive(true);
                HUDCanvas.Instance.btnDangKi.gameObject.SetActive(true);
                HUDCanvas.Instance.btnFacebook.gameObject.SetActive(true);
                // A play-now user gets the exit button only outside the lobby. Start sets
                // IN_SCENE_GAMES before this runs, so inside the lobby the button stays hidden.
                if (StaticData.IN_SCENE_GAMES)
                    HUDCanvas.Instance.btnThoat.SetActive(false);
                else
                    HUDCanvas.Instance.btnThoat.SetActive(true);
            }
            else
            {
                HUDCanvas.Instance.btnThoat.SetActive(true);
                HUDCanvas.Instance.ObjectHideOnPlayNow.SetActive(true);
                HUDCanvas.Instance.btnDangNhap.gameObject.SetActive(false);
                HUDCanvas.Instance.btnDangKi.gameObject.SetActive(false);
                HUDCanvas.Instance.btnFacebook.gameObject.SetActive(false);
                // The enumerator is stored on HUDCanvas but started here, so the animation runs on
                // this component and stops when this object is disabled or destroyed.
                HUDCanvas.Instance.LightAnimShow = HUDCanvas.Instance.LightAnim();
                StartCoroutine(HUDCanvas.Instance.LightAnimShow);
            }
            HUDCanvas.Instance.BtnAds.SetActive(true);

            HUDCanvas.Instance.btnHideChat.gameObject.SetActive(false);
            HUDCanvas.Instance.ChatPanel.SetActive(true);
            HUDCanvas.Instance.btnChat.gameObject.SetActive(false);
        }

        /// <summary>
        /// Reads the PlayerPrefs key PlayNow, not the UserData play-now flag. A missing key reads
        /// as 0, which selects the full layout with the reward, hotline and avatar background
        /// shown. LogoutClick writes 1 to this key before returning to login.
        /// </summary>
        private void OnEnable()
        {
            if (PlayerPrefs.GetInt("PlayNow") == 1)
            {
                HUDCanvas.Instance.btnDoiThuong.SetActive(false);
                HUDCanvas.Instance.btnHotline.SetActive(false);
                HUDCanvas.Instance.AvartarBG.SetActive(false);
                HUDCanvas.Instance.LogoMini.SetActive(true);
            }
            else
            {
                HUDCanvas.Instance.LogoMini.SetActive(false);
                HUDCanvas.Instance.btnDoiThuong.SetActive(true);
                HUDCanvas.Instance.btnHotline.SetActive(true);
                HUDCanvas.Instance.AvartarBG.SetActive(true);
            }
            HUDCanvas.Instance.ChatPanel.SetActive(true);
            HUDCanvas.Instance.btnChat.gameObject.SetActive(false);
            HUDCanvas.Instance.btnHideChat.gameObject.SetActive(false);
            // In review mode the ads button keeps whatever state it already has; only outside
            // review is it forced on.
            if (StaticData.APP_IN_REVIEW)
            {
            }
            else
            {
                HUDCanvas.Instance.BtnAds.SetActive(true);
            }
        }

        /// <summary>
        /// Clears the lobby flag that SetEnable consults and hides the reward button whenever the
        /// lobby is disabled.
        /// </summary>
        private void OnDisable()
        {
            StaticData.IN_SCENE_GAMES = false;
            HUDCanvas.Instance.btnDoiThuong.SetActive(false);
        }

        private void FixedUpdate()
        {
            // ProcessEvents dispatches the events queued by the SmartFox client to the listeners
            // registered in CreateConnection, JoinOtherZone and GetStatea.
            if (sfs != null)
            {
                sfs.ProcessEvents();
            }
            // Tai-xiu countdown. timeRemainTemp is set by MINI_TAI_XIU_HOME_STATE, drops by the
            // fixed step on each tick and is redrawn against the full wait timeWait. With a 0.02 s
            // step, 30 s remaining takes about 1500 ticks to run out, and drawing stops once it
            // reaches 0 or below.
            if (timeRemainTemp > 0)
            {
                timeRemainTemp -= Time.fixedDeltaTime;
                Commons.TimerCountDown(TaiXiuIcon.TimeDownImg, timeWait, timeRemainTemp);
            }
        }

        public void LogoutClick()
        {
            if (cout % 2 == 0)
            {
                // The confirmation callback clears the access token and turns off auto login. It
                // writes PlayNow = 1, so OnEnable and OnLogin treat the next session as play-now
                // until that key is rewritten. It then hides the logged-in HUD elements and tears
                // down the connection through BackToLogin. The cancel button passes null, so
                // cancelling changes nothing.
                ModalDialogInstance.Instance.Show("THÔNG BÁO", "Bạn muốn đăng xuất tài khoản?", "HỦY BỎ", null, "ĐỒNG Ý", () =>
                {
                    StaticData.user.accessToken = string.Empty;
                    StaticData.LAST_SCENE = "Games";
                    UserData.SetString("auto_login", "0");
                    PlayerPrefs.SetInt("PlayNow", 1);
                    HUDCanvas.Instance.btnDoiThuong.SetActive(false);
                    HUDCanvas.Instance.btnHotline.SetActive(false);
                    HUDCanvas.Instance.AvartarBG.SetActive(false);
                    HUDCanvas.Instance.Avatar.SetActive(false);
                    BackToLogin();
                });
            }
            else
            {
                cout++;
            }
        }

        private void OnJoinRoom(BaseEvent evt)
        {
            Debug.Log("OnJoinRoom Games");
        }

        /// <summary>
        /// Registers six handlers on the current client and connects only if the client is not
        /// already connected. An already connected client gets the listeners but no connect or
        /// login call from here.
        /// </summary>
        private void CreateConnection()
        {
            sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
            sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
            sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
            sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnResponse);
            sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
            if (!sfs.IsConnected)
            {
                // Without a game login code the zone login cannot be sent, so the user is returned
                // to login instead of connecting.
                if (string.IsNullOrEmpty(StaticData.user.gameLoginCode))
                {
                    BackToLogin();
                    Debug.Log(" ----------------------------------------------------------------- BackToLogin");
                }
                else
                {
                    ModalLoading.Show();
                    ConfigData conn = new ConfigData();
                    // The default host is written back into StaticData.user, so later readers of
                    // gameHost see the host that was actually used.
                    if (string.IsNullOrEmpty(StaticData.user.gameHost))
                    {
                        StaticData.user.gameHost = Config.SFS_DEFAULT_HOST;
                    }
                    conn.Host = StaticData.user.gameHost;
                    int port = 0;
                    // gamePort is a string. Anything TryParse rejects, such as an empty string or
                    // "99a", leaves port at 0, and the default TCP port replaces it.
                    if (!Int32.TryParse(StaticData.user.gamePort, out port))
                    {
                        port = Config.SFS_DEFAULT_TCP_PORT;
                    }
                    conn.Port = port;
                    // The connection always targets the initial zone, which is the same zone
                    // SendLoginRequest logs into after OnConnection succeeds.
                    conn.Zone = Config.SFS_INIT_ZONE;
                    sfs.Connect(conn);
                }
            }
        }

        /// <summary>
        /// Logs into the initial zone with the userId as user name, an empty password and the game
        /// login code stored in the extra data under Params.LOGIN_CODE. It sends on whatever client
        /// sfs holds, so callers (OnConnection, RequestGameLoginCode, RequestGame) must run while
        /// that client is connected. The reply arrives as LOGIN, handled by OnLogin, or
        /// LOGIN_ERROR, handled by OnLoginError.
        /// </summary>
        private void SendLoginRequest()
        {
            ISFSObject loginData = SFSObject.NewInstance();
            loginData.PutUtfString(Params.LOGIN_CODE, StaticData.user.gameLoginCode);
            string userAccount = StaticData.user.userId;
            sfs.Send(new LoginRequest(userAccount, string.Empty, Config.SFS_INIT_ZONE, loginData));
        }

        /// <summary>
        /// Returns the user to the login flow. It logs out of Facebook and hides the HUD by scaling
        /// it to zero; the HUD stays active, so activeInHierarchy checks still pass. It then drops
        /// the connection and, unless auto login is on, starts the play-now login on the login
        /// component under HUDCanvas.LogIn.
        /// </summary>
        private void BackToLogin()
        {
            StaticData.isNewLogin = false;
            Facebook.Unity.FB.LogOut();
            HUDCanvas.Instance.isDisplayMiniGame = false;
            HUDCanvas.Instance.gameObject.transform.localScale = new UnityEngine.Vector3(0, 0, 0);

            // Listeners are removed before Disconnect so that the disconnection does not reach
            // OnConnectionLost, whose dialog would call BackToLogin again. Setting sfs to null
            // stops FixedUpdate from processing events and also clears the shared
            // ConnectionManager reference.
            if (sfs != null)
            {
                sfs.RemoveAllEventListeners();
                if (sfs.IsConnected) sfs.Disconnect();
                sfs = null;
                ConnectionManager.Connection = sfs;
            }

            if (HUDCanvas.Instance.gameObject.activeInHierarchy && !UserData.GetBool("auto_login", false))
                HUDCanvas.Instance.LogIn.GetComponent<login>().PlayNow_Onclick();
        }

        /// <summary>
        /// Handles the connect result. On success the client is published to ConnectionManager,
        /// which GetStatea reads, and the zone login is sent. On failure the loader is hidden and a
        /// dialog appears whose only button runs BackToLogin.
        /// </summary>
        private void OnConnection(BaseEvent evt)
        {
            if ((bool)evt.Params["success"])
            {
                ConnectionManager.Connection = sfs;
                SendLoginRequest();
            }
            else
            {
                ModalLoading.Hide();
                Debug.Log(evt.Params["errorMessage"].ToString());
                ModalDialogInstance.Instance.Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, vui lòng thử lại sau.", null, null, "ĐÓNG", BackToLogin);
            }
        }

        private void OnConnectionLost(BaseEvent evt)
        {
            // Before the dialog is shown, the stored flags are reset to a play-now session with
            // auto login and Facebook login off, so a later RequestGame takes its device branch.
            UserData.SetString("auto_login", "0");
            UserData.SetString("is_login_play_now", "1");
            UserData.SetString("is_login_fb", "0");

            Debug.Log("OnConnectionLost:" + evt.Params["reason"].ToString());
            string msg = "Kết nối tới máy chủ bị gián đoạn, vui lòng thử đăng nhập lại.";
            // The reason text is matched by substring, case-insensitively, in order. A reason
            // containing "idle" gets its own message; otherwise one containing "kick" gets
            // another; anything else keeps the generic text.
            if (evt.Params["reason"].ToString().ToLower().Contains("idle"))
            {
                msg = "Kết nối tới máy chủ bị gián đoạn do người chơi không thực hiện thao tác nào trong thời gian dài. Vui lòng đăng nhập lại";
            }
            else if (evt.Params["reason"].ToString().ToLower().Contains("kick"))
            {
                msg = "Tài khoản của bạn đã đăng nhập vào hệ thống trên thiết bị khác.";
            }


            // Closing the dialog records Games as the last scene and runs BackToLogin. Since the
            // connection has already dropped, BackToLogin only removes the listeners and clears
            // the client.
            ModalDialogInstance.Instance.Show("LỖI KẾT NỐI", msg, null, null, "ĐÓNG", () =>
         {
             StaticData.LAST_SCENE = "Games";
             BackToLogin();
         });
        }


        /// <summary>
        /// Dispatches EXTENSION_RESPONSE events by their cmd string; unknown commands fall through.
        /// ModalLoading.Hide runs after every response, so any reply closes a loading overlay
        /// opened for another request. The GET_TIME branch that returns early hides the overlay
        /// itself.
        /// </summary>
        private void OnResponse(BaseEvent evt)
        {

            string cmd = evt.Params["cmd"] as string;
            ISFSObject sfso = evt.Params["params"] as SFSObject;

            if (cmd != null)
            {
                switch (cmd)
                {
                    case "GET_GAME_INFO":
                        Debug.Log("GET_GAME_INFO");
                        // GET_GAME_INFO carries the user profile as JSON; a reply without
                        // JSON_DATA changes nothing.
                        if (sfso.ContainsKey(Params.JSON_DATA))
                        {
                            StoreStaticUserData(sfso.GetUtfString(Params.JSON_DATA));
                        }
                        break;
                    case "PLAYER_CHANGE_CASH"://cap nhat tien
                        // Cash updates apply only after login, when MySelf exists. An explicit
                        // userCashAffect value wins; otherwise the UserCash user variable is read.
                        // Either way the balance is copied onto the avatar's BasePlayer.
                        if (sfs.MySelf != null)
                        {
                            string userMessageAffect = sfso.GetUtfString("userMessageAffect");
                            if (!string.IsNullOrEmpty(userMessageAffect))
                            {
                                ModalDialogInstance.Instance.Show(userMessageAffect);
                            }

                            if (sfso.ContainsKey("userCashAffect"))
                                StaticData.baseUser.balances.RUB = sfso.GetDouble("userCashAffect");
                            else
                                StaticData.baseUser.balances.RUB = sfs.MySelf.GetVariable("UserCash").GetDoubleValue();
                            BasePlayer user = HUDCanvas.Instance.Avatar.GetComponentInChildren<BasePlayer>();
                            user.UserCash = StaticData.baseUser.balances.RUB;
                        }
                        break;
                    case "USER_JOIN_ROOM":

                        // The server names a room to join, and its roomID and password are passed
                        // to Util.JoinRoom as received.
                        Util.JoinRoom(sfso.GetInt("roomID"), sfso.GetUtfString("password"));
                        break;

                    case "GET_TIME":
                        // date_time is treated as milliseconds since the Unix epoch, as in
                        // ConvertToDateTime. The jackpot markers are refreshed first, and then
                        // each gold-time event's frames are checked against this time.
                        double timeSever = sfso.GetLong("date_time");
                        Debug.Log(" ttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttttt Thời gian thực của sever là : " + timeSever);
                        SetIemHu(timeSever);

                        for (int i = 0; i < StaticData.eventInfo.Length; i++)
                        {
                            //Event Vang 
                            EventInfo info = StaticData.eventInfo[i];
                            // Only goldTime events that have cfgData and time frames are examined;
                            // all other events are skipped.
                            if (info.eventType == "goldTime" && info.eventData.cfgData != null && info.eventData.cfgData.timeFrames != null)
                            {
                                for (int j = 0; j < info.eventData.cfgData.timeFrames.Length; j++)
                                {
                                    // Frame times are HHmmss strings, so "193000" splits into 19,
                                    // 30 and 00. A string shorter than four characters makes
                                    // Substring throw, and non-numeric parts make int.Parse throw.
                                    string beginHour = info.eventData.cfgData.timeFrames[j].beginTime.Substring(0, 2);
                                    string beginMin = info.eventData.cfgData.timeFrames[j].beginTime.Substring(2, 2);
                                    string beginSec = info.eventData.cfgData.timeFrames[j].beginTime.Substring(4);

                                    string endHour = info.eventData.cfgData.timeFrames[j].endTime.Substring(0, 2);
                                    string endMin = info.eventData.cfgData.timeFrames[j].endTime.Substring(2, 2);
                                    string endSec = info.eventData.cfgData.timeFrames[j].endTime.Substring(4);

                                    // Both bounds are built on the server time's local calendar
                                    // date, so every frame refers to the current day.
                                    DateTime timeStart = new DateTime(ConvertToDateTime(timeSever).Year, ConvertToDateTime(timeSever).Month, ConvertToDateTime(timeSever).Day, int.Parse(beginHour), int.Parse(beginMin), int.Parse(beginSec));

                                    DateTime timeEnd = new DateTime(ConvertToDateTime(timeSever).Year, ConvertToDateTime(timeSever).Month, ConvertToDateTime(timeSever).Day, int.Parse(endHour), int.Parse(endMin), int.Parse(endSec));

                                    // A frame counts only when it is enabled and the server time
                                    // lies strictly between the event's fromTime and toTime. Each
                                    // frame either shows or hides the same icon, so the last frame
                                    // examined decides visibility unless an earlier frame returns
                                    // first.
                                    if (info.eventData.cfgData.timeFrames[j].enabled && timeSever < info.eventData.toTime && timeSever > info.eventData.fromTime)
                                    {
                                        HUDCanvas.Instance.ItemGioVang.SetActive(true);
                                        HUDCanvas.Instance.ItemGioVang.GetComponent<EvenIconGioVang>().ShowIconEventBefore(info.title, info.content, timeStart, info.id, info.eventType);
                                        // Both frame bounds are turned back into millisecond
                                        // timestamps. ConvertToTimestamp treats these
                                        // unspecified-kind DateTimes as local time, which matches
                                        // the local conversion in ConvertToDateTime. Example: a
                                        // server time of 19:45:00 inside 19:30:00–20:00:00 gives
                                        // the countdown coroutine 15 minutes.
                                        if (timeSever > ConvertToTimestamp(timeStart) && timeSever < ConvertToTimestamp(timeEnd))
                                        {
                                            TimeSpan tsRemainTime = timeEnd - ConvertToDateTime(timeSever);
                                            StartCoroutine(HUDCanvas.Instance.ItemGioVang.GetComponent<EvenIconGioVang>().ShowIconEven(info.title, tsRemainTime, info.id));
                                            ModalLoading.Hide();
                                            // Returning here ends the scan of all remaining frames
                                            // and events as soon as one window is active. It also
                                            // skips the final Hide, which is why the loader is
                                            // hidden just before.
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        HUDCanvas.Instance.ItemGioVang.SetActive(false);
                                    }


                                }
                            }

                        }

                        break;

                    case "VQMM_GET_STATE":
                        // The count soLuotQuay becomes the wheel badge number, and SetIconNew
                        // refreshes the badges.
                        HUDCanvas.Instance.notiNumberVongQuay = sfso.GetInt("soLuotQuay");
                        HUDCanvas.Instance.SetIconNew();
                        break;

                    case "broadCast":
                        // Builds a win announcement from the user name, the win cash formatted by
                        // GetFriendlyNumber and the resolved room name. It is appended to
                        // StaticData.BroadCastListItem as a looping Normal item with no event id
                        // and a repeat count of 0.
                        string userName = sfso.GetUtfString(Params.BROADCAST_USER_NAME);
                        double winCash = sfso.GetDouble(Params.BROADCAST_WIN_CASH);
                        string roomName = Commons.GetRoomName(sfso.GetUtfString(Params.BROADCAST_ROOM_NAME));
                        string msg = string.Format("Người chơi {0} thắng {1} tại game {2} ", userName, Commons.GetFriendlyNumber(winCash), roomName);
                        BroadCastItem bcItem = new BroadCastItem(msg, LifeCycle.Loop, BroadcastType.Normal, BroadcastPriority.Normal, string.Empty, 0);
                        StaticData.BroadCastListItem.Add(bcItem);
                        break;

                    case "MINI_TAI_XIU_HOME_STATE":

                        // Switches the tai-xiu tile back to its timer view. When present,
                        // timeWaiting sets the full wait that scales the countdown image;
                        // otherwise 60 seconds is used.
                        if (TaiXiuIcon != null)
                        {
                            TaiXiuIcon.txtTime.gameObject.SetActive(true);
                            TaiXiuIcon.TaiXiuImgShow.gameObject.SetActive(false);
                            if (sfso.ContainsKey("timeWaiting"))
                            {
                                timeWait = sfso.GetFloat("timeWaiting");
                            }
                            else
                            {
                                timeWait = 60f;
                            }
                            TaiXiuIcon.txtTime.fontSize = 60;
                        }
                        // Both totals animate over 0.5 s from the cached previous values to the
                        // new ones. The caches are overwritten only after both coroutines have
                        // started, so the next update animates from these values; the first update
                        // starts from 0.
                        StartCoroutine(Commons.CurrencyChange(TaiXiuIcon.txtTai, taiCashTemp, sfso.GetDouble("taiTotalCash"), 0.5f, true));
                        StartCoroutine(Commons.CurrencyChange(TaiXiuIcon.txtXiu, xiuCashTemp, sfso.GetDouble("xiuTotalCash"), 0.5f, true));

                        taiCashTemp = sfso.GetDouble("taiTotalCash");
                        xiuCashTemp = sfso.GetDouble("xiuTotalCash");

                        TaiXiuIcon.txtTime.text = sfso.GetFloat("timeRemain").ToString();
                        // timeRemain feeds the FixedUpdate countdown. A reply without it sets the
                        // countdown to 0, which stops it.
                        if (sfso.ContainsKey("timeRemain"))
                        {
                            timeRemainTemp = sfso.GetFloat("timeRemain");
                        }
                        else
                        {
                            timeRemainTemp = 0;
                        }
                        break;

                    case "MINI_TAI_XIU_CAN_CUA_HOME":
                        // While the round waits for balancing, the larger side's label shows the
                        // smaller side's total. With tai at 5,000,000 and xiu at 3,000,000, the
                        // tai label shows 3,000,000. On a tie the else branch writes the equal tai
                        // total into the xiu label.
                        TaiXiuIcon.txtTime.text = "Chờ cân cửa...";
                        TaiXiuIcon.txtTime.fontSize = 35;
                        if (taiCashTemp > xiuCashTemp)
                        {
                            TaiXiuIcon.txtTai.text = Commons.GetFriendlyNumber(xiuCashTemp);
                        }
                        else
                        {
                            TaiXiuIcon.txtXiu.text = Commons.GetFriendlyNumber(taiCashTemp);
                        }
                        break;

                    case "GLOBAL_MESSAGE":
                        // A global message with the TAI_XIU key carries a round result. The timer
                        // is hidden and the result image shown, and a SCORE above 10 chooses
                        // taiShowImg.
                        if (sfso.ContainsKey("TAI_XIU"))
                        {
                            int DiemTong = sfso.GetInt("SCORE");
                            TaiXiuIcon.txtTime.gameObject.SetActive(false);
                            TaiXiuIcon.TaiXiuImgShow.gameObject.SetActive(true);
                            if (DiemTong > 10)
                                TaiXiuIcon.TaiXiuImgShow.sprite = taiShowImg;
                            else
                                TaiXiuIcon.TaiXiuImgShow.sprite = xiuSHowImg;
                        }
                        break;
                }
            }

            ModalLoading.Hide();
        }

        /// <summary>
        /// Parses the profile JSON with JsonUtility, stores it as StaticData.baseUser, and pushes
        /// the name, avatar URI and RUB balance to the avatar's BasePlayer. The format string has
        /// only {0}, so only the display name appears.
        /// </summary>
        private void StoreStaticUserData(string jsonUserData)
        {
            BaseUserInfo baseUserInfo = JsonUtility.FromJson<BaseUserInfo>(jsonUserData);
            BasePlayer user = HUDCanvas.Instance.Avatar.GetComponentInChildren<BasePlayer>();
            StaticData.baseUser = baseUserInfo;
            user.DisplayName = string.Format("{0}", baseUserInfo.displayName, StaticData.user.userId);
            user.UserAvatar = baseUserInfo.avatarUri;
            user.UserCash = baseUserInfo.balances.RUB;
        }

        /// <summary>
        /// Runs after the zone login succeeds and builds the lobby from the login reply. It first
        /// sends UPDATE_USER_VAR_FROM_CACHE with the platform and GET_JAR_LOGIN. Then it reads
        /// config, profile, broadcasts, news, jackpot and event data from the reply; each key is
        /// optional and is handled only when present. Last, it starts the badge, quest and mail
        /// queries and fetches the app config.
        /// </summary>
        private void OnLogin(BaseEvent evt)
        {
            Debug.Log("OnLogin");
            SFSObject objSend = SFSObject.NewInstance();
            objSend.PutUtfString("deviceType", Config.PLATFORM);
            sfs.Send(new ExtensionRequest("UPDATE_USER_VAR_FROM_CACHE", objSend));
            User user = (User)evt.Params["user"];
            ISFSObject responseParams = (ISFSObject)evt.Params["data"];
            SFSObject data = SFSObject.NewInstance();
            sfs.Send(new ExtensionRequest("GET_JAR_LOGIN", data));

            // Icons are instantiated only for active games, parented under PanelGameList with unit
            // scale and zero local position; inactive entries are skipped.
            if (responseParams.ContainsKey("config"))
            {
                Debug.Log("--------------------------" + responseParams.GetUtfString("config"));
                GameConfigList gameList = JsonUtility.FromJson<GameConfigList>(responseParams.GetUtfString("config"));
                foreach (GameConfig gItem in gameList.games)
                {
                    if (gItem.active)
                    {
                        Debug.Log(gItem.name);
                        GameObject icon = Instantiate(Resources.Load<GameObject>("Prefaps/Game/GameIcon"));
                        GameIcon GIcon = icon.GetComponent<GameIcon>();
                        GIcon.url = gItem.url;
                        GIcon.Config = gItem;
                        GIcon.setTextHu(0, 0, 0);
                        icon.transform.SetParent(PanelGameList);
                        icon.transform.localScale = new Vector3(1f, 1f, 1f);
                        icon.transform.localPosition = new Vector3(0, 0, 0);
                    }
                }
                //Tao Ra con o Tai xiu
                GameObject iconTaiXiu = Instantiate(Resources.Load<GameObject>("Prefaps/Game/GameIcon"));
                // The tai-xiu tile is created after the configured games, so it is the last child
                // of PanelGameList. It exists only when the reply carries config; otherwise
                // TaiXiuIcon stays null.
                TaiXiuIcon = iconTaiXiu.GetComponent<GameIcon>();

                GameConfig config = new GameConfig();
                config.SetValue("TaiXiu", string.Empty, string.Empty, string.Empty, true);
                TaiXiuIcon.Config = config;
                TaiXiuIcon.transform.SetParent(PanelGameList);
                TaiXiuIcon.transform.localScale = new Vector3(1f, 1f, 1f);
                TaiXiuIcon.transform.localPosition = new Vector3(0, 0, 0);

                // Known constant keys are copied into StaticData, and unknown keys are ignored.
                // in_review and mini_enable become true only for the exact strings "true" or "1",
                // so "TRUE" or "yes" read as false.
                foreach (ConstConfig cnf in gameList.consts)
                {
                    switch (cnf.key)
                    {
                        case "social_url":
                            StaticData.SOCIAL_URL = cnf.value;
                            break;
                        case "ip_ping":
                            StaticData.IP_PING = cnf.value;
                            break;
                        case "in_review":
                            bool in_review = false;
                            if ("true".Equals(cnf.value) || "1".Equals(cnf.value))
                                in_review = true;
                            StaticData.APP_IN_REVIEW = in_review;
                            break;
                        case "mini_enable":
                            bool mini_enable = false;
                            if ("true".Equals(cnf.value) || "1".Equals(cnf.value))
                                mini_enable = true;
                            StaticData.MINI_ENABLE = mini_enable;
                            break;
                        case "hot_line":
                            StaticData.HOT_LINE = cnf.value;
                            break;
                        case "email":
                            StaticData.EMAIL = cnf.value;
                            break;
                    }

                }
            }

            if (responseParams.ContainsKey("data"))
            {
                BaseUserInfo info = JsonUtility.FromJson<BaseUserInfo>(responseParams.GetUtfString("data"));
                Debug.Log("user : " + info);
                StaticData.baseUser = info;
                StartCoroutine(FindAvata(info));
            }
            // APP_IN_REVIEW may have just been set by the in_review constant, so the config must
            // be parsed before this check. While in review, no server broadcasts are queued.
            if (responseParams.ContainsKey(Params.JSON_DATA_BROAD_CAST_MSG) && !StaticData.APP_IN_REVIEW)
            {
                AddServerBroadcastMessage(responseParams.GetUtfString(Params.JSON_DATA_BROAD_CAST_MSG));
            }

            // News and the app config are fetched here only for sessions that are not play-now and
            // whose news list is still empty, so a later login in the same run keeps the news
            // already loaded.
            if (PlayerPrefs.GetInt("PlayNow") != 1)
            {
                if (StaticData.NewsArray == null || StaticData.NewsArray.Length == 0)
                {
                    if (responseParams.ContainsKey(Params.POPUP_EVENT) && responseParams.GetUtfString(Params.POPUP_EVENT) != null)
                    {
                        StaticData.NewsArray = JsonHelper.getJsonArray<NewsItem>(responseParams.GetUtfString(Params.POPUP_EVENT));
                    }
                    loadData();
                }
            }

            // SetIemHu reads the jackpot events stored here when the GET_TIME reply arrives.
            if (responseParams.ContainsKey(Params.JACKPOT_EVENT))
            {
                StaticData.jackpotEvent = JsonHelper.getJsonArray<JackpotEventInfo>(responseParams.GetUtfString(Params.JACKPOT_EVENT));
                Debug.Log("jackpotEvent Length:" + StaticData.jackpotEvent.Length);
            }

            if (responseParams.ContainsKey(Params.JSON_DATA_EVENT))
            {
                StaticData.eventInfo = JsonHelper.getJsonArray<EventInfo>(responseParams.GetUtfString(Params.JSON_DATA_EVENT));
                for (int i = 0; i < StaticData.eventInfo.Length; i++)
                {
                    Debug.Log(StaticData.eventInfo.Length);
                    EventInfo info = StaticData.eventInfo[i];
                    // One ad button is created per event and immediately moved under
                    // HUDCanvas.ListAds, so ListAds.childCount counts every event even before its
                    // image loads. info and imgEvent are declared inside the loop, so each load
                    // callback sees its own pair.
                    GameObject imgEvent = Instantiate(Resources.Load<GameObject>("Prefaps/Sales/BtnAds"), transform, false);
                    StartCoroutine(Commons.Load(info.image, (LoadResult result) =>
                    {
                        // The image and event data are applied only when the download yields a
                        // texture wider than 5 pixels; otherwise the button keeps its prefab
                        // sprite and gets no event data.
                        if (result.texture != null && result.texture.width > 5)
                        {
                            Image imgLoad = imgEvent.GetComponent<Image>();
                            imgLoad.sprite = Sprite.Create((Texture2D)result.texture, new Rect(0, 0, result.texture.width, result.texture.height), new Vector2(0, 0));
                            imgEvent.GetComponent<LoadImgEvent>().SetEvent(info.title, info.content, info.eventType, info.url, info.priority);
                        }
                    }));
                    imgEvent.transform.SetParent(HUDCanvas.Instance.ListAds, false);

                }
                //lấy ra remaintime để dinh thoi gian nhay tu event nay sang event khac
                sfs.Send(new ExtensionRequest("GET_TIME", SFSObject.NewInstance()));
                // GET_TIME is requested only in this branch, so the gold-time and jackpot refresh
                // happens only when the login reply carries event data. The list's previous x is
                // kept in posAdsX, and the list is reset to the origin before slideEvent shifts
                // and cycles it, using an item height of 85.
                HUDCanvas.Instance.posAdsX = HUDCanvas.Instance.ListAds.gameObject.GetComponent<RectTransform>().localPosition.x;
                HUDCanvas.Instance.ListAds.GetComponent<RectTransform>().localPosition = new Vector3(0, 0);
                if (HUDCanvas.Instance.ListAds.childCount >= 0)
                {
                    StartCoroutine(slideEvent(85));
                }
            }

            HUDCanvas.Instance.ChatDialog.GetComponent<ChatPopupManager>().ShowPopup();
            // Sessions that are not play-now request the wheel state, daily quests and mail state,
            // and show the HUD unless a mini game is displayed. Play-now sessions keep the HUD
            // scaled to zero.
            if (PlayerPrefs.GetInt("PlayNow") != 1)
            {
                GetStatea();
                GetDailyQuestData();
                HUDCanvas.Instance.loadMailState();


                if (!HUDCanvas.Instance.isDisplayMiniGame)
                    HUDCanvas.Instance.gameObject.transform.localScale = new UnityEngine.Vector3(1, 1, 1);

                ModalLoading.Hide();
            }
            else
            {
                HUDCanvas.Instance.gameObject.transform.localScale = new UnityEngine.Vector3(0, 0, 0);
            }

            // loadData runs on every login. Together with the earlier call for sessions that had
            // no news, this can send two app-config requests, and each reply reapplies
            // CheckEnable.
            loadData();

            HUDCanvas.Show();
        }

        /// <summary>
        /// Builds the news panel. If any news title is non-empty, the panel is activated and
        /// isNewLogin is set. Items are then created while the panel is scaled to zero. The
        /// ContentSizeFitter is switched off and on with 0.1 s waits so that it recalculates for
        /// the new children. After that the panel is shown and the list is scrolled to y = 0.
        /// </summary>
        IEnumerator reloadLayoutNew()
        {
            for (int i = 0; i < StaticData.NewsArray.Length; i++)
            {
                Debug.Log(StaticData.NewsArray.Length);
                NewsItem item = StaticData.NewsArray[i];
                if (item.title != string.Empty)
                {
                    HUDCanvas.Instance.PanelReadNews.SetActive(true);
                    StaticData.isNewLogin = true;
                }
            }
            HUDCanvas.Instance.PanelReadNews.transform.localScale = new UnityEngine.Vector3(0, 0, 0);

            for (int i = 0; i < StaticData.NewsArray.Length; i++)
            {
                Debug.Log(StaticData.NewsArray.Length);
                NewsItem item = StaticData.NewsArray[i];
                GameObject GO = Instantiate(Resources.Load<GameObject>("Prefaps/Slot/News_Item"));
                GO.GetComponent<News>().title.text = item.title;
                GO.GetComponent<News>().content.text = item.content;
                GO.transform.SetParent(HUDCanvas.Instance.PanelNewsList, false);
            }
            HUDCanvas.Instance.PanelNewsList.gameObject.GetComponent<ContentSizeFitter>().enabled = false;
            yield return new WaitForSeconds(0.1f);
            HUDCanvas.Instance.PanelNewsList.gameObject.GetComponent<ContentSizeFitter>().enabled = true;
            yield return new WaitForSeconds(0.1f);
            HUDCanvas.Instance.PanelReadNews.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
            yield return new WaitForSeconds(0.1f);
            HUDCanvas.Instance.PanelNewsList.localPosition = new UnityEngine.Vector3(HUDCanvas.Instance.PanelNewsList.localPosition.x, 0);
        }

        /// <summary>
        /// Downloads the asset bundle named aicap-scene through GameResourcesManager. When the
        /// callback receives a bundle, the first scene path inside it is loaded; a null bundle
        /// leaves the current scene in place. The coroutine waits until the download coroutine
        /// finishes.
        /// </summary>
        IEnumerator loadScene()
        {
            IEnumerator downloadCoroutine = GameResourcesManager.instance.loadBundle("aicap-scene", (bundle) =>
            {
                if (bundle != null)
                {
                    Debug.Log(bundle.GetAllScenePaths()[0]);
                    SceneManager.LoadScene(bundle.GetAllScenePaths()[0]);
                }
            });

            yield return StartCoroutine(downloadCoroutine);
        }

        public void LoadImgEvent(int index, string _urlImg)
        {
        }


        /// <summary>
        /// A failed zone login gets one silent retry with a fresh login code, unless the error code
        /// is 6. Code 6 never retries and shows the server's own errorMessage, and an unparsable
        /// code counts as 0. Example: a first failure with code 3 retries; a second failure with
        /// any code shows the generic dialog, whose button runs BackToLogin.
        /// </summary>
        private void OnLoginError(BaseEvent evt)
        {
            int errorCode = 0;
            Int32.TryParse(evt.Params["errorCode"].ToString(), out errorCode);
            if (retryLoginCount == 0 && errorCode != 6)
            {
                retryLoginCount++;
                ModalLoading.Show();
                RequestGameLoginCode();
            }
            else
            {
                StaticData.LAST_SCENE = "Games";
                ModalLoading.Hide();
                string msg = "Không kết nối được tới máy chủ, vui lòng thử lại sau.";
                if (errorCode == 6)
                {
                    msg = evt.Params["errorMessage"].ToString();
                }
                ModalDialogInstance.Instance.Show("LỖI KẾT NỐI", msg, null, null, "ĐÓNG", BackToLogin);
            }
        }

        /// <summary>
        /// Replaces the client with a new thread-safe one, whose events wait for ProcessEvents in
        /// FixedUpdate, and connects it to Config.SFS_DEFAULT_HOST with the given port and zone.
        /// ConnectionManager learns of this client only when OnConnection reports success.
        /// </summary>
        private void JoinOtherZone(string otherZone, string host, int port, string serverId)
        {
            if (sfs != null)
            {
                sfs.RemoveAllEventListeners();
                sfs.Disconnect();
            }

            sfs = new SmartFox();
            sfs.ThreadSafeMode = true;

            sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
            sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
            sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
            sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnResponse);

            // Attempt connection
            ConfigData connection = new ConfigData();
            connection.Host = Config.SFS_DEFAULT_HOST;
            connection.Port = port;
            connection.Zone = otherZone;
            sfs.Connect(connection);
        }

        public void Close(GameObject go)
        {
            go.SetActive(false);
        }

        #region utilities

        /// <summary>
        /// Parses a JSON array of broadcast objects with MiniJSON and queues each one on the
        /// ticker. A target of 2 restricts an item to the users listed in targetUsers. A repeat
        /// above 0 makes it loop, otherwise it lives forever, and the priority is cast straight to
        /// BroadcastPriority. target, repeat, title and priority must all be present, because
        /// ToString on a missing key throws.
        /// </summary>
        private void AddServerBroadcastMessage(string json)
        {
            Debug.Log("ttttttttttttttttttttttttttttttttttttttt json event:" + json);
            IList messageArrayParse = (IList)Json.Deserialize(json);
            for (int i = 0; i < messageArrayParse.Count; i++)
            {
                IDictionary itemJsonData = (IDictionary)messageArrayParse[i];
                int target = int.Parse(itemJsonData["target"].ToString());
                int repeat = int.Parse(itemJsonData["repeat"].ToString());
                LifeCycle lifetime = (repeat > 0) ? LifeCycle.Loop : LifeCycle.Forever;
                if (target == 2)
                {
                    IList targetUsers = (IList)itemJsonData["targetUsers"];
                    // The user id is compared to the list elements as a string, so it matches only
                    // ids that the JSON holds as strings.
                    if (!targetUsers.Contains(StaticData.user.userId))
                    {
                        continue;
                    }
                }
                string content = itemJsonData["title"].ToString();
                // MiniJSON yields a Dictionary whose non-generic indexer returns null for a
                // missing key, so an absent eventId becomes an empty string and the item stays a
                // Normal broadcast. Example: {target:1, repeat:0, title:"x", priority:2} queues a
                // Forever Normal item with priority 2 and a repeat count of 0.
                string eventId = itemJsonData["eventId"] != null ? itemJsonData["eventId"].ToString() : string.Empty;
                BroadcastType type = BroadcastType.Normal;
                if (eventId != string.Empty)
                {
                    type = BroadcastType.Event;
                }
                int priority = int.Parse(itemJsonData["priority"].ToString());
                TextRunnerLoop.Instance.AddBroadCast(content, lifetime, type, (BroadcastPriority)priority, eventId, repeat);
            }
        }
        #endregion

        #region button events
        public void btnDoiThuong_Onclick()
        {
            HUDCanvas.Instance.LoadDoiThuongDialog();
        }

        public void btnVongQuay_Onclick()
        {
            HUDCanvas.Instance.LoadVongQuayDialog();
        }
        public void Close()
        {
            HUDCanvas.Instance.XengFree.SetActive(false);
        }

        /// <summary>
        /// Checks about once per frame until the HUD and its ObjectHideOnPlayNow group are both
        /// active, which is when SetEnable shows the logged-in layout. It then fills the avatar's
        /// name, picture, cash and cash text once. For a play-now session that group stays hidden,
        /// so the coroutine keeps checking until it appears or this component stops.
        /// </summary>
        IEnumerator FindAvata(BaseUserInfo user)
        {
            while (true)
            {
                if (HUDCanvas.Instance.gameObject.activeInHierarchy && HUDCanvas.Instance.ObjectHideOnPlayNow.activeInHierarchy)
                {
                    BasePlayer avatarPlayer = HUDCanvas.Instance.Avatar.GetComponentInChildren<BasePlayer>();
                    avatarPlayer.DisplayName = string.Format("{0}", user.displayName, StaticData.user.userId);
                    avatarPlayer.UserAvatar = user.avatarUri;
                    avatarPlayer.UserCash = user.balances.RUB;
                    avatarPlayer.txtCash.text = Commons.GetFriendlyNumber(avatarPlayer.UserCash);

                    yield break;
                }
                else
                    yield return new WaitForSeconds(Time.deltaTime);
            }
        }

        /// <summary>
        /// Requests a new game login code over HTTP after a failed zone login. The checksum is the
        /// MD5 of the userId, the zone name, the ClientInfo's string form and the secret key,
        /// concatenated. On HTTP 200 with no messages, the returned user replaces StaticData.user
        /// and the zone login is resent on the current client. Any other status, or a transport
        /// error, falls back to RequestGame.
        /// </summary>
        private void RequestGameLoginCode()
        {
            LoginCodeJson loginCode = new LoginCodeJson {
                userId = StaticData.user.userId,
                zoneName = StaticData.user.gameZone,
                clientInfo = new ClientInfo()
            };
            string checksum = Util.CalculateMD5Hash(string.Format("{0}{1}{2}{3}",
                loginCode.userId, loginCode.zoneName, loginCode.clientInfo, Config.SECRET_KEY));
            StartCoroutine(Commons.PostData("user/request-glc", JsonUtility.ToJson(loginCode), checksum, (www) =>
            {
                if (www.error == null)
                {
                    SvcUserResult jsonSvcResult = JsonUtility.FromJson<SvcUserResult>(www.downloadHandler.text);
                    if (www.responseCode == 200)
                    {
                        // When the result has any message, the method returns here without logging
                        // in again, and the loader opened by OnLoginError stays showing.
                        if (jsonSvcResult.messages.Count > 0)
                            return;
                        StaticData.user = jsonSvcResult.data;
                        SendLoginRequest();
                    }
                    else
                    {
                        Debug.Log("response code: " + www.responseCode);
                        RequestGame();
                    }
                }
                else
                {
                    Debug.Log(www.error);
                    RequestGame();
                }
            }));
        }

        /// <summary>
        /// Performs a full re-login through the HTTP service. The stored flags choose the branch in
        /// this order: Facebook first, then play-now by device, else username and stored password.
        /// Every success replaces StaticData.user and resends the zone login on the current client.
        /// Only the credential branch hides the loader and sends failures to BackToLogin; the other
        /// two only show an error dialog.
        /// </summary>
        private void RequestGame()
        {
            Debug.Log("UserData.AUTO_LOGIN: " + UserData.GetBool("auto_login", false));
            Debug.Log("UserData.LOGIN_PLAYNOW: " + UserData.GetBool("is_login_play_now", false));
            Debug.Log("UserData.LOGIN_FB: " + UserData.GetBool("is_login_fb", false));
            if (UserData.GetBool("is_login_fb", false))
            {
                long timeTick = DateTime.Now.Ticks;
                UserInfoFB user = new UserInfoFB {
                    fbSocialId = StaticData.SOCIAL_ID,
                    fbAccessToken = StaticData.SOCIAL_TOKEN,
                    fbDisplayName = StaticData.SOCIAL_DISP_NAME,
                    fbAvatar = StaticData.URL_AVATAR,
                    partnerId = Config.PARTNER,
                    clientInfo = new ClientInfo(),
                    ski = Config.SKI,
                    time = timeTick
                };
                // The Facebook checksum is the MD5 of the social id, an empty string, the tick
                // time sent in the body and the secret key. DateTime.Now.Ticks counts
                // 100-nanosecond intervals of local time since year 1.
                string checksum = Util.CalculateMD5Hash(string.Format("{0}{1}{2}{3}",
                    StaticData.SOCIAL_ID, string.Empty, user.time, Config.SECRET_KEY));
                StartCoroutine(Commons.PostData("user/login-by-facebook", JsonUtility.ToJson(user), checksum, (www) =>
                {
                    if (www.error == null)
                    {
                        SvcUserResult jsonSvcResult = JsonUtility.FromJson<SvcUserResult>(www.downloadHandler.text);
                        if (www.responseCode == 200)
                        {
                            StaticData.user = jsonSvcResult.data;
                            SendLoginRequest();
                        }
                        else
                        {
                            ModalDialog modalDialog = ModalDialogInstance.Init();
                            if (jsonSvcResult.messages.Count > 0)
                                modalDialog.Show("LỖI ĐĂNG NHẬP", jsonSvcResult.messages[0]);
                            else
                                modalDialog.Show("LỖI ĐĂNG NHẬP", "Máy chủ đang quá tải, mời bạn thử lại sau ít phút!");
                        }
                    }
                    else
                    {
                        Debug.Log(www.error);
                        ModalDialogInstance.Init().Show("LỖI ĐĂNG NHẬP", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
                    }
                }));
                return;
            }
            if (UserData.GetBool("is_login_play_now", false))
            {
                JsonLoginNow user = new JsonLoginNow {
                    deviceId = SystemInfo.deviceUniqueIdentifier,
                    displayName = SystemInfo.deviceModel,
                    phoneNumber = string.Empty,
                    partnerId = Config.PARTNER,
                    clientInfo = new ClientInfo(),
                    ski = Config.SKI,
                    time = System.DateTime.Now.Ticks
                };
                Debug.Log("SystemInfo.deviceUniqueIdentifier: " + SystemInfo.deviceUniqueIdentifier);
                // The device checksum is the MD5 of the display name (the device model), the empty
                // phone number, the tick time and the secret key; the device id is sent in the
                // body but is not part of it.
                string checksum = Util.CalculateMD5Hash(string.Format("{0}{1}{2}{3}",
                    user.displayName, user.phoneNumber, user.time, Config.SECRET_KEY));
                StartCoroutine(Commons.PostData("user/login-by-device", JsonUtility.ToJson(user), checksum, (www) =>
                {
                    if (www.error == null)
                    {
                        SvcUserResult jsonSvcResult = JsonUtility.FromJson<SvcUserResult>(www.downloadHandler.text);
                        if(www.responseCode == 200)
                        {
                            StaticData.user = jsonSvcResult.data;
                            SendLoginRequest();
                        }
                        else
                        {
                            ModalDialog modalDialog = ModalDialogInstance.Init();
                            if (jsonSvcResult.messages.Count > 0)
                                modalDialog.Show("LỖI ĐĂNG NHẬP", jsonSvcResult.messages[0]);
                            else
                                modalDialog.Show("LỖI ĐĂNG NHẬP", "Máy chủ đang quá tải, mời bạn thử lại sau ít phút!");
                        }
                    }
                    else
                    {
                        Debug.Log(www.error);
                        ModalDialogInstance.Init().Show("Lỗi đăng nhập", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
                    }
                }));
            }
            else
            {
                string userName = UserData.GetString("uname");
                // SignIn receives the MD5 hash of the stored password, not the stored value
                // itself.
                string password = Util.CalculateMD5Hash(UserData.GetString("password"));
                StartCoroutine(Commons.SignIn(userName, password, (svcResult) =>
                {
                    if (svcResult != null && svcResult.messages.Count == 0)
                    {
                        StaticData.user = svcResult.data;
                        SendLoginRequest();
                    }
                    else
                    {
                        ModalLoading.Hide();
                        ModalDialogInstance.Instance.Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, vui lòng thử lại sau.", null, null, "ĐÓNG", BackToLogin);
                    }
                }));
            }

        }

        /// <summary>
        /// Turns milliseconds since the Unix epoch into local time. The epoch DateTime has
        /// unspecified kind, which ToLocalTime treats as UTC. Example: 0 becomes midnight on 1
        /// January 1970 UTC, which reads as 07:00 in a UTC+7 zone.
        /// </summary>
        private DateTime ConvertToDateTime(double ts)
        {
            DateTime datetime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return datetime.AddMilliseconds(ts).ToLocalTime();
        }

        /// <summary>
        /// Reverses ConvertToDateTime. The value is moved to UTC, with an unspecified kind treated
        /// as local; then the tick count of 1970-01-01 is subtracted, and every 10,000 ticks make
        /// one millisecond. Example: 1970-01-01 00:00:01 UTC is 10,000,000 ticks past the epoch,
        /// which gives 1000.
        /// </summary>
        private long ConvertToTimestamp(DateTime value)
        {
            return (value.ToUniversalTime().Ticks - 621355968000000000) / 10000;

        }

        /// <summary>
        /// Hides the card top-up controls of the top-up dialog. CheckEnable calls it, together with
        /// DisabeSms, only in review mode with in-app purchase enabled, which leaves the IAP panel
        /// as the top-up option shown.
        /// </summary>
        private void DisableNapthe()
        {
            HUDCanvas.Instance.napTienDialog.GetComponent<SelectType>().btnNap.SetActive(false);
            HUDCanvas.Instance.napTienDialog.GetComponent<SelectType>().selectTypeC.SetActive(false);
            HUDCanvas.Instance.napTienDialog.GetComponent<SelectType>().seriPass.SetActive(false);
            HUDCanvas.Instance.napTienDialog.GetComponent<SelectType>().Card.gameObject.SetActive(false);
        }

        private void DisabeSms()
        {
            HUDCanvas.Instance.napTienDialog.GetComponent<SelectType>().btnSMS.SetActive(false);
            HUDCanvas.Instance.napTienDialog.GetComponent<SelectType>().SMSSendMess.SetActive(false);
        }

        /// <summary>
        /// Maps the card-buy and item-buy flags to the reward dialog. Both on shows the card panel
        /// and both buttons. Card only hides the item button. Item only shows the item panel
        /// instead of the card panel. Both off hides the reward button itself. Any value other than
        /// 0 or 1 matches no branch and leaves everything unchanged.
        /// </summary>
        private void CheckEnableDoiThuong()
        {
            if (StaticData.CARD_BUY_ENABLED == 1 && StaticData.ITEM_BUY_ENABLE == 1)
            {
                HUDCanvas.Instance.doiThuongDialog.GetComponent<DoiThuongController>().DoiThePanel.SetActive(true);
                HUDCanvas.Instance.doiThuongDialog.GetComponent<DoiThuongController>().btnDoiThe.SetActive(true);
                HUDCanvas.Instance.doiThuongDialog.GetComponent<DoiThuongController>().btnDoiQua.SetActive(true);
            }
            else if (StaticData.CARD_BUY_ENABLED == 1 && StaticData.ITEM_BUY_ENABLE == 0)
            {
                HUDCanvas.Instance.doiThuongDialog.GetComponent<DoiThuongController>().DoiThePanel.SetActive(true);
                HUDCanvas.Instance.doiThuongDialog.GetComponent<DoiThuongController>().btnDoiThe.SetActive(true);
                HUDCanvas.Instance.doiThuongDialog.GetComponent<DoiThuongController>().btnDoiQua.SetActive(false);
            }
            else if (StaticData.CARD_BUY_ENABLED == 0 && StaticData.ITEM_BUY_ENABLE == 1)
            {
                HUDCanvas.Instance.doiThuongDialog.GetComponent<DoiThuongController>().DoiThePanel.SetActive(false);
                HUDCanvas.Instance.doiThuongDialog.GetComponent<DoiThuongController>().DoiQuaPanel.SetActive(true);
                HUDCanvas.Instance.doiThuongDialog.GetComponent<DoiThuongController>().btnDoiThe.SetActive(false);
                HUDCanvas.Instance.doiThuongDialog.GetComponent<DoiThuongController>().btnDoiQua.SetActive(true);
            }
            else if (StaticData.CARD_BUY_ENABLED == 0 && StaticData.ITEM_BUY_ENABLE == 0)
            {
                HUDCanvas.Instance.btnDoiThuong.SetActive(false);
            }
        }

        /// <summary>
        /// Applies the StaticData feature flags to the HUD and to the top-up and reward dialogs. It
        /// runs from Start with the flags already held, and again from loadData after the app
        /// config arrives.
        /// </summary>
        private void CheckEnable()
        {
            if (!StaticData.BROKER_ENABLE)
            {
                HUDCanvas.Instance.napTienDialog.GetComponent<SelectType>().btnDaiLy.SetActive(false);
                HUDCanvas.Instance.doiThuongDialog.GetComponent<DoiThuongController>().DaiLyDoiThuong.SetActive(false);
            }
            else
            {
                HUDCanvas.Instance.napTienDialog.GetComponent<SelectType>().btnDaiLy.SetActive(true);
                HUDCanvas.Instance.doiThuongDialog.GetComponent<DoiThuongController>().DaiLyDoiThuong.SetActive(true);
            }
            if (!StaticData.IAP_ENABLE)
            {
                HUDCanvas.Instance.napTienDialog.GetComponent<SelectType>().btnIAP.SetActive(false);
            }
            else
            {
                HUDCanvas.Instance.napTienDialog.GetComponent<SelectType>().btnIAP.SetActive(true);
            }

            // The VIP elements are shown first and hidden again in review mode, so every call
            // resets them.
            HUDCanvas.Instance.btnChitietvip.SetActive(true);
            HUDCanvas.Instance.logoVip.SetActive(true);
            // Review mode hides the reward, hotline and its children, the wheel and the broadcast
            // ticker, and turns the top-up button into a disabled tip image. If IAP is enabled, it
            // re-enables the button with the coin image and limits the top-up dialog to the IAP
            // panel.
            if (StaticData.APP_IN_REVIEW)
            {
                HUDCanvas.Instance.btnChitietvip.SetActive(false);
                HUDCanvas.Instance.logoVip.SetActive(false);
                HUDCanvas.Instance.btnTipVip.SetActive(true);
                HUDCanvas.Instance.imgNap.GetComponent<Image>().sprite = HUDCanvas.Instance.imgTipVip;
                HUDCanvas.Instance.effectNap.SetActive(false);
                HUDCanvas.Instance.btnTipVip.GetComponent<Button>().enabled = false;
                HUDCanvas.Instance.btnDoiThuong.SetActive(false);
                HUDCanvas.Instance.btnHotline.SetActive(false);
                foreach (Transform child in HUDCanvas.Instance.btnHotline.transform)
                {
                    child.gameObject.SetActive(false);
                }
                HUDCanvas.Instance.btnVongQuay.SetActive(false);
                BroadCast.SetActive(false);
                if (StaticData.IAP_ENABLE)
                {
                    HUDCanvas.Instance.btnTipVip.GetComponent<Button>().enabled = true;
                    HUDCanvas.Instance.imgNap.GetComponent<Image>().sprite = HUDCanvas.Instance.imgNapCoin;
                    DisableNapthe();
                    DisabeSms();
                    HUDCanvas.Instance.napTienDialog.GetComponent<SelectType>().btnIAP.SetActive(true);
                    HUDCanvas.Instance.napTienDialog.GetComponent<SelectType>().panelIAP.SetActive(true);
                    HUDCanvas.Instance.effectNap.SetActive(true);
                }
            }
            else
            {
                // Outside review, the card and SMS buttons show only when their flags equal 1, and
                // the reward dialog follows CheckEnableDoiThuong.
                HUDCanvas.Instance.btnTipVip.GetComponent<Button>().enabled = true;
                HUDCanvas.Instance.btnVongQuay.SetActive(true);
                BroadCast.SetActive(true);

                if (StaticData.CARD_CHARGE_ENABLE == 1)
                {
                    HUDCanvas.Instance.napTienDialog.GetComponent<SelectType>().btnNapThe.SetActive(true);
                }
                else
                {
                    HUDCanvas.Instance.napTienDialog.GetComponent<SelectType>().btnNapThe.SetActive(false);
                }

                if (StaticData.SMS_ENABLE == 1)
                {
                    HUDCanvas.Instance.napTienDialog.GetComponent<SelectType>().btnSMS.SetActive(true);
                }
                else
                {
                    HUDCanvas.Instance.napTienDialog.GetComponent<SelectType>().btnSMS.SetActive(false);
                }
                CheckEnableDoiThuong();
            }
        }

        /// <summary>
        /// Cycles the event ad list vertically every 4 seconds; h is the item height, 85 when
        /// called from OnLogin. With n children, the list is first shifted up by h × (n − 1) / 2,
        /// which is 85 for n = 3. index tracks the item in view and starts at 1.
        /// </summary>
        IEnumerator slideEvent(float h)
        {
            int index = 1;
            RectTransform listAds = HUDCanvas.Instance.ListAds.gameObject.GetComponent<RectTransform>();
            listAds.localPosition = new Vector3(listAds.localPosition.x, listAds.localPosition.y + h * (listAds.childCount - 1) / 2f, listAds.localPosition.z);
            while (listAds.childCount >= 0)
            {
                yield return new WaitForSeconds(4.0f);
                // After the last item, the list scrolls back up by h × (n − 1) in steps of 5 × (n
                // − 1); with n = 3 and h = 85 that is 170, covered in 17 steps of 10. Otherwise it
                // scrolls down by one item in steps of 5, which is 17 steps for 85. With a single
                // child the return distance is 0, so the list never moves.
                if (index == listAds.childCount)
                {
                    int t = 0;
                    while (t < h * (listAds.childCount - 1))
                    {
                        listAds.localPosition = new Vector3(listAds.localPosition.x, listAds.localPosition.y + 5 * (listAds.childCount - 1), listAds.localPosition.z);
                        t += 5 * (listAds.childCount - 1);
                        yield return new WaitForSeconds(0.01f);
                    }
                    index = 1;

                }
                else
                {
                    for (int t = 0; t < h; t = t + 5)
                    {
                        listAds.localPosition = new Vector3(listAds.localPosition.x, listAds.localPosition.y - 5, listAds.localPosition.z);
                        // Each step waits 0.01 s, but a coroutine resumes at most once per frame,
                        // so the real scroll speed depends on the frame rate.
                        yield return new WaitForSeconds(0.01f);
                    }
                    index++;
                }

            }
        }

        /// <summary>
        /// Shows the event content panel and writes the given text into it; the panel's GameObject
        /// must carry LoadEventContent.
        /// </summary>
        public void Event_Onclick(string txtContent)
        {
            HUDCanvas.Instance.EventContenPanal.SetActive(true);
            LoadEventContent dialog = HUDCanvas.Instance.EventContenPanal.gameObject.GetComponent<LoadEventContent>();
            dialog.txtContent.text = txtContent;
        }

        /// <summary>
        /// Sends VQMM_GET_STATE on the shared ConnectionManager client and adopts that client as
        /// sfs. OnResponse is removed before being added, so it stays registered only once and a
        /// reply is not handled twice. The method returns at once when ConnectionManager is not
        /// initialized, and the reply sets the wheel badge in OnResponse.
        /// </summary>
        public void GetStatea()
        {
            if (!ConnectionManager.IsInitialized) return;

            sfs = ConnectionManager.Connection;
            sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnResponse);
            sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnResponse);
            SFSObject data = SFSObject.NewInstance();
            data.PutUtfString("cmd", "VQMM_GET_STATE");
            sfs.Send(new ExtensionRequest("VQMM_GET_STATE", data));
        }

        /// <summary>
        /// Counts the daily missions that are complete (completedPercent parses to 1) and not yet
        /// received, and shows that count as the quest badge. completedPercent is parsed from its
        /// text, so a number or a string both work, but received must be a JSON boolean for the
        /// cast. A missing data list leaves the badge unchanged, and a request error shows a
        /// connection dialog.
        /// </summary>
        private void GetDailyQuestData()
        {
            Dictionary<string, string> _params = new Dictionary<string, string>();
            _params.Add("userId", StaticData.user.userId);
            StartCoroutine(Syrevia.Commons.GetDataAPI(Syrevia.Commons.URLEndpoint.Main, "user/get-daily-missions-state", _params, (www) =>
            {
                if (www.error == null)
                {
                    Debug.Log(www.downloadHandler.text);
                    IDictionary jsonResult = (IDictionary)Json.Deserialize(www.downloadHandler.text);
                    IList dataList = (IList)jsonResult["data"];
                    int count = 0;
                    if (dataList != null)
                    {
                        for (int i = 0; i < dataList.Count; i++)
                        {
                            IDictionary dailyData = (IDictionary)dataList[i];
                            float percent = float.Parse(dailyData["completedPercent"].ToString());
                            bool received = (bool)dailyData["received"];
                            if (percent == 1 && !received)
                            {
                                count++;
                            }
                        }
                        HUDCanvas.Instance.notiNumberNhiemVu = count;
                        HUDCanvas.Instance.SetIconNew();
                    }
                }
                else
                {
                    ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
                }
            }));
        }

        //dau no hu
        private void SetIemHu(double _timeSever)
        {
            // Recomputes the jackpot markers for the given server time. Rows 0–2 of
            // checkJackpotEvent are replaced and zeroed, all three markers on every icon are
            // hidden, and then each jackpot event with startTime ≤ time ≤ endTime is placed. The
            // room picks both the row and the PanelGameList child: Diamond 0, HoaQua 1, AiCap 2. A
            // bet of 100, 1000 or 10000 picks marker slot 0, 1 or 2. Example: HoaQua, bet 1000,
            // value 3 shows ListImgJackpot[1] in slot 1 of the second icon and stores 3 in
            // checkJackpotEvent[1][1].
            StaticData.checkJackpotEvent[0] = new int[3];
            StaticData.checkJackpotEvent[1] = new int[3];
            StaticData.checkJackpotEvent[2] = new int[3];
            for (int i = 0; i < StaticData.checkJackpotEvent.Length; i++)
            {
                for (int j = 0; j < StaticData.checkJackpotEvent[i].Length; j++)
                {
                    StaticData.checkJackpotEvent[i][j] = 0;
                }
            }

            // Every child of PanelGameList, including the tai-xiu tile, must carry a GameIcon with
            // at least three imgJackPot entries.
            foreach (Transform ga in PanelGameList)
            {
                for (int i = 0; i < 3; i++)
                {
                    ga.gameObject.GetComponent<GameIcon>().imgJackPot[i].gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < StaticData.jackpotEvent.Length; i++)
            {
                JackpotEventInfo info = StaticData.jackpotEvent[i];
                if (_timeSever >= StaticData.jackpotEvent[i].startTime && _timeSever <= StaticData.jackpotEvent[i].endTime)
                {
                    if (info.roomName == "Diamond")
                    {
                        int diemTrung = 0;

                        // betCoin is truncated to int before matching, and other bets or room
                        // names leave no marker. diemTrung counts the children visited and stops
                        // the walk after three, so only the targeted child changes.
                        switch ((int)info.betCoin)
                        {
                            case 100:
                                foreach (Transform ga in PanelGameList)
                                {
                                    if (diemTrung == 3)
                                        break;
                                    if (diemTrung == 0)
                                    {
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[0].sprite = ListImgJackpot[info.value - 2];
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[0].gameObject.SetActive(true);
                                        StaticData.checkJackpotEvent[0][0] = info.value;
                                    }
                                    diemTrung++;
                                }

                                break;
                            case 1000:
                                foreach (Transform ga in PanelGameList)
                                {
                                    if (diemTrung == 3)
                                        break;
                                    if (diemTrung == 0)
                                    {
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[1].sprite = ListImgJackpot[info.value - 2];
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[1].gameObject.SetActive(true);
                                        StaticData.checkJackpotEvent[0][1] = info.value;
                                    }
                                    diemTrung++;
                                }
                                break;
                            case 10000:
                                foreach (Transform ga in PanelGameList)
                                {
                                    if (diemTrung == 3)
                                        break;
                                    if (diemTrung == 0)
                                    {
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[2].sprite = ListImgJackpot[info.value - 2];
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[2].gameObject.SetActive(true);
                                        StaticData.checkJackpotEvent[0][2] = info.value;
                                    }
                                    diemTrung++;
                                }
                                break;
                        }
                    }
                    else if (info.roomName == "HoaQua")
                    {
                        int diemTrung = 0;
                        switch ((int)info.betCoin)
                        {
                            case 100:
                                foreach (Transform ga in PanelGameList)
                                {
                                    if (diemTrung == 3)
                                        break;
                                    if (diemTrung == 1)
                                    {
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[0].sprite = ListImgJackpot[info.value - 2];
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[0].gameObject.SetActive(true);
                                        StaticData.checkJackpotEvent[1][0] = info.value;
                                    }
                                    diemTrung++;
                                }

                                break;
                            case 1000:
                                foreach (Transform ga in PanelGameList)
                                {
                                    if (diemTrung == 3)
                                        break;
                                    if (diemTrung == 1)
                                    {
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[1].sprite = ListImgJackpot[info.value - 2];
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[1].gameObject.SetActive(true);
                                        StaticData.checkJackpotEvent[1][1] = info.value;
                                    }
                                    diemTrung++;
                                }
                                break;
                            case 10000:
                                foreach (Transform ga in PanelGameList)
                                {
                                    if (diemTrung == 3)
                                        break;
                                    if (diemTrung == 1)
                                    {
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[2].sprite = ListImgJackpot[info.value - 2];
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[2].gameObject.SetActive(true);
                                        StaticData.checkJackpotEvent[1][2] = info.value;
                                    }
                                    diemTrung++;
                                }
                                break;
                        }

                    }

                    else if (info.roomName == "AiCap")
                    {
                        int diemTrung = 0;
                        switch ((int)info.betCoin)
                        {
                            case 100:
                                foreach (Transform ga in PanelGameList)
                                {
                                    if (diemTrung == 3)
                                        break;
                                    if (diemTrung == 2)
                                    {
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[0].sprite = ListImgJackpot[info.value - 2];
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[0].gameObject.SetActive(true);
                                        StaticData.checkJackpotEvent[2][0] = info.value;
                                    }
                                    diemTrung++;
                                }

                                break;
                            case 1000:
                                foreach (Transform ga in PanelGameList)
                                {
                                    if (diemTrung == 3)
                                        break;
                                    if (diemTrung == 2)
                                    {
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[1].sprite = ListImgJackpot[info.value - 2];
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[1].gameObject.SetActive(true);
                                        StaticData.checkJackpotEvent[2][1] = info.value;
                                    }
                                    diemTrung++;
                                }
                                break;
                            case 10000:
                                foreach (Transform ga in PanelGameList)
                                {
                                    if (diemTrung == 3)
                                        break;
                                    if (diemTrung == 2)
                                    {
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[2].sprite = ListImgJackpot[info.value - 2];
                                        ga.gameObject.GetComponent<GameIcon>().imgJackPot[2].gameObject.SetActive(true);
                                        StaticData.checkJackpotEvent[2][2] = info.value;
                                    }
                                    diemTrung++;
                                }
                                break;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Fetches the app config for this build and copies every key present into Config and
        /// StaticData, then reapplies CheckEnable. Booleans are compared to "true" without regard
        /// to case, unlike the OnLogin constants. The integer flags use int.Parse, which throws on
        /// non-numeric text. A reply without data skips CheckEnable, and a request error shows a
        /// dialog.
        /// </summary>
        private void loadData()
        {
            ClientInfo clientInfo = new ClientInfo();
            string _buildInfo = clientInfo.buildInfo;
            Dictionary<string, string> _params = new Dictionary<string, string>();
            _params.Add("buildInfo", _buildInfo);
            StartCoroutine(Syrevia.Commons.GetDataAPI(Syrevia.Commons.URLEndpoint.Main, "cms/get-game-app-config", _params, (www) =>
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    Debug.Log(www.downloadHandler.text);
                    IDictionary jsonObj = (IDictionary)Json.Deserialize(www.downloadHandler.text);
                    IDictionary dataObj = (IDictionary)jsonObj["data"];
                    if (dataObj != null)
                    {
                        if (dataObj.Contains("email"))
                        {
                            Config.KW_CONTACT_EMAIL = dataObj["email"].ToString();
                        }
                        if (dataObj.Contains("hotLine"))
                        {
                            Config.KW_CONTACT_PHONE = dataObj["hotLine"].ToString();
                        }
                        if (dataObj.Contains("fanpage"))
                        {
                            Config.KW_FANPAGE = dataObj["fanpage"].ToString();
                        }
                        if (dataObj.Contains("appInReview"))
                        {
                            // This reply comes after OnLogin has read the in_review constant, so
                            // this value overwrites it, and CheckEnable below uses the new value.
                            StaticData.APP_IN_REVIEW = dataObj["appInReview"].ToString().ToLower().Equals("true");
                            Debug.Log(StaticData.APP_IN_REVIEW);
                        }
                        if (dataObj.Contains("cardBuyEnable"))
                        {
                            StaticData.CARD_BUY_ENABLED = int.Parse(dataObj["cardBuyEnable"].ToString());
                        }
                        if (dataObj.Contains("cardChargeEnable"))
                        {
                            StaticData.CARD_CHARGE_ENABLE = int.Parse(dataObj["cardChargeEnable"].ToString());
                        }
                        if (dataObj.Contains("itemBuyEnable"))
                        {
                            StaticData.ITEM_BUY_ENABLE = int.Parse(dataObj["itemBuyEnable"].ToString());
                        }
                        if (dataObj.Contains("smsEnable"))
                        {
                            StaticData.SMS_ENABLE = int.Parse(dataObj["smsEnable"].ToString());
                        }
                        if (dataObj.Contains("brokersEnable"))
                        {
                            StaticData.BROKER_ENABLE = dataObj["brokersEnable"].ToString().ToLower().Equals("true");
                        }
                        if (dataObj.Contains("iapEnable"))
                        {
                            StaticData.IAP_ENABLE = dataObj["iapEnable"].ToString().ToLower().Equals("true");
                        }
                        CheckEnable();
                    }
                }
                else
                {
                    ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
                }
            }));
        }
        #endregion

        #region Tài Xỉu
        /// <summary>
        /// Full waiting time of a tai-xiu round, taken from timeWaiting or 60 by default. The
        /// countdown image is drawn relative to it.
        /// </summary>
        private float timeWait = 0;

        /// <summary>
        /// Seconds left in the tai-xiu round, counted down in FixedUpdate. A value at or below 0
        /// stops the countdown.
        /// </summary>
        private float timeRemainTemp;
        /// <summary>
        /// Last tai and xiu totals received. Each new update animates from these values, and the
        /// balancing display reads them.
        /// </summary>
        private double taiCashTemp = 0;
        private double xiuCashTemp = 0;

        /// <summary>
        /// The tai-xiu tile created in OnLogin; it stays null until a login reply with config has
        /// been handled.
        /// </summary>
        private GameIcon TaiXiuIcon;
        #endregion
    }
}
