/*
 * Drives a slot lobby scene over a SmartFox connection. Awake either reuses ConnectionManager's
 * client, clearing its listeners, or creates a new one. CreateConnection then registers this
 * scene's handlers and either connects or, on a live connection, only asks for jar values.
 * Handlers run only when FixedUpdate calls ProcessEvents. Login leads to GET_GAME_INFO and a join
 * of the room named by the current level, and each room join asks for GET_ROOM_INFO, whose reply
 * fills bet levels, jars, free counts and jackpot icons. StaticData is the shared state, and
 * failures end in BackToLogin.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TELRINIA.UI.Prefaps;
using Scripts.Network;
using Syrevia;
using TELRINIA.Utility;
using TELRINIA;

public class SlotLobby : MonoBehaviour
{
    public double mucCuoc;
    /// <summary>
    /// Sprites are swapped by LoadLeveCurent, indexed in parallel with listIconDiamond,
    /// listIconHoaQua and listIconAiCap, so each of those needs at least as many entries as this
    /// array.
    /// </summary>
    public Image[] listIcon;
    /// <summary>
    /// Indexed in parallel with the inner arrays of StaticData.checkJackpotEvent in GetJackPotHu.
    /// </summary>
    public Image[] listAniHu;
    public Image BackGround;
    /// <summary>
    /// Index 0 shows 0 and indices 1 to 3 show the three bet levels. Click parses the text at the
    /// clicked index back into a number, so these entries line up with huCuoc.
    /// </summary>
    public Text[] mucCuocTxt;
    /// <summary>
    /// Entries 1 to 3 hold the three jar values and are parsed as doubles by displayJar and Click,
    /// so their text must stay numeric.
    /// </summary>
    public Text[] huCuoc;
    public Sprite[] listIconDiamond;
    public Sprite[] listIconHoaQua;
    public Sprite[] listIconAiCap;
    /// <summary>
    /// Index 0 is used for AiCap, 1 for HoaQua and 2 for every other level.
    /// </summary>
    public Sprite[] listBackGround;
    /// <summary>
    /// Indexed by a checkJackpotEvent value minus 2, so a value of 2 picks entry 0 and a value of 3
    /// picks entry 1.
    /// </summary>
    public Sprite[] listImgAniHu;

    /// <summary>
    /// Set to null by BackToLogin, which is why FixedUpdate checks it before dispatching.
    /// </summary>
    private SmartFox sfs;
    /// <summary>
    /// Limits OnLoginError to one silent re-sign-in per scene instance; it is only ever incremented
    /// here.
    /// </summary>
    private int retryLoginCount;
    /// <summary>
    /// Assigned in Start, not Awake, so it stays at its previous value until this object's Start
    /// runs.
    /// </summary>
    public static SlotLobby instance = null;

    void Awake()
    {
        Debug.Log("awake lobby");
        // The HUD keeps the same enumerator that is started here.
        Syrevia.HUDCanvas.Instance.LightAnimShow = Syrevia.HUDCanvas.Instance.LightAnim();
        StartCoroutine(Syrevia.HUDCanvas.Instance.LightAnimShow);
        if (ConnectionManager.IsInitialized)
        {
            sfs = ConnectionManager.Connection;
            // Removes listeners left by the previous scene so CreateConnection's handlers are the
            // only scene handlers. The global message listener is added back right after because
            // the removal drops it too.
            sfs.RemoveAllEventListeners();
            ConnectionManager.AddListenerHandleGlobalMessage();
        }
        else
        {
            // A new client is not connected, so CreateConnection will take its connect path.
            sfs = new SmartFox();
        }
        TELRINIA.Utility.StaticData.CheckChangeScene = true;
        // Handlers registered here fire only later from FixedUpdate, so the labels set below are
        // in place before any reply is parsed.
        CreateConnection();

        // Jar labels start at "0" because displayJar parses the current text as the animation
        // start value.
        huCuoc[1].text = 0.ToString();
        huCuoc[2].text = 0.ToString();
        huCuoc[3].text = 0.ToString();

        // Shows the bet levels cached in StaticData until a GET_ROOM_INFO reply replaces them.
        mucCuocTxt[1].text = Syrevia.Commons.GetFriendlyNumber(TELRINIA.Utility.StaticData.MUC_CUOC_1);
        mucCuocTxt[2].text = Syrevia.Commons.GetFriendlyNumber(TELRINIA.Utility.StaticData.MUC_CUOC_2);
        mucCuocTxt[3].text = Syrevia.Commons.GetFriendlyNumber(TELRINIA.Utility.StaticData.MUC_CUOC_3);

        Syrevia.HUDCanvas.Instance.Avatar.GetComponent<BasePlayer>().txtCash.gameObject.SetActive(true);
        Syrevia.HUDCanvas.Instance.HuText.gameObject.SetActive(false);


        // Picks one of three HUD volume channels from SOUND_IS_PLAYING. "Games" and "Diamond"
        // share the first channel, and any other value leaves volume unchanged.
        if (TELRINIA.Utility.StaticData.SOUND_BACKGROUND_ON)
        {
            if (TELRINIA.Utility.StaticData.SOUND_IS_PLAYING == "Games" || TELRINIA.Utility.StaticData.SOUND_IS_PLAYING == "Diamond")
                Syrevia.HUDCanvas.Instance.setVolume(1, 0, 0);
            else if (TELRINIA.Utility.StaticData.SOUND_IS_PLAYING == "HoaQua")
                Syrevia.HUDCanvas.Instance.setVolume(0, 1, 0);
            else if (TELRINIA.Utility.StaticData.SOUND_IS_PLAYING == "AiCap")
                Syrevia.HUDCanvas.Instance.setVolume(0, 0, 1);
        }
        else
        {
            Syrevia.HUDCanvas.Instance.setVolume(0, 0, 0);
        }
    }

    void Start()
    {
        Syrevia.HUDCanvas.Instance.btnHideChat.gameObject.SetActive(true);
        Syrevia.HUDCanvas.Instance.ChatPanel.SetActive(false);
        Syrevia.HUDCanvas.Instance.btnChat.gameObject.SetActive(true);
        Syrevia.HUDCanvas.Instance.btnThoat.SetActive(true);
        instance = this;
        LoadLeveCurent();
        Syrevia.HUDCanvas.Instance._btn_BangThuong.SetActive(false);
        Syrevia.HUDCanvas.Instance._btn_XepHang.SetActive(false);
        Syrevia.HUDCanvas.Instance.BtnAds.SetActive(false);
        TELRINIA.Utility.StaticData.IN_GAME_PLAY = false;
    }

    /// <summary>
    /// ProcessEvents delivers queued SmartFox events on Unity's thread; without it none of the
    /// handlers in this class would run.
    /// </summary>
    void FixedUpdate()
    {
        if (sfs != null)
        {
            sfs.ProcessEvents();
        }
    }

    /// <summary>
    /// Listeners are added before Connect so the CONNECTION event is not missed.
    /// </summary>
    private void CreateConnection()
    {
        sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnResponse);
        sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.AddEventListener(SFSEvent.INVITATION, OnInvitation);
        sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
        if (!sfs.IsConnected)
        {
            // With no login code there is nothing to log in with, so the scene goes straight back
            // to "Games".
            if (string.IsNullOrEmpty(StaticData.user.gameLoginCode))
            {
                BackToLogin();
                return;
            }
            ModalLoading.Show();
            ConfigData cfg = new ConfigData();
            // The default host is written into StaticData.user itself, so later scenes see it too.
            if (string.IsNullOrEmpty(StaticData.user.gameHost))
            {
                StaticData.user.gameHost = Config.SFS_DEFAULT_HOST;
            }
            cfg.Host = StaticData.user.gameHost;
            int port = 0;
            // A missing or non-integer port string, such as "abc", falls back to
            // Config.SFS_DEFAULT_TCP_PORT.
            if (!int.TryParse(StaticData.user.gamePort, out port))
            {
                port = Config.SFS_DEFAULT_TCP_PORT;
            }
            cfg.Port = port;


            // The zone is SELECTED_GAME unless gameRoomId is above 0. SendLoginRequest applies the
            // same rule, so connect and login target the same zone.
            string zone = StaticData.SELECTED_GAME;
            if (StaticData.user.gameRoomId > 0)
                zone = StaticData.user.gameZone;
            cfg.Zone = zone;
            sfs.Connect(cfg);
        }
        else
        {
            // On a live connection login is skipped, and UpDateJar only asks the last joined room
            // for fresh jar values.
            ModalLoading.Hide();
            UpDateJar();
            Debug.Log(TELRINIA.Utility.StaticData.baseUser.balances.RUB);
            HUDCanvas.Instance.ShowPlayerCash();
        }


    }

    void OnConnection(BaseEvent evt)
    {
        if ((bool)evt.Params["success"])
        {
            // Publishing the client before login lets later scenes reuse it through
            // ConnectionManager.
            ConnectionManager.Connection = sfs;
            SendLoginRequest();
        }
        else
        {
            Debug.Log(evt.Params["errorMessage"]);
            ModalLoading.Hide();
            ModalDialogInstance.Instance.Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, vui lòng thử lại sau.", null, null, "ĐÓNG", BackToLogin);
        }
    }

    void OnConnectionLost(BaseEvent evt)
    {
        // Clears the stored auto_login and is_login_fb flags and sets is_login_play_now before
        // showing the dialog.
        TELRINIA.Utility.UserData.SetString("auto_login", "0");
        TELRINIA.Utility.UserData.SetString("is_login_fb", "0");
        TELRINIA.Utility.UserData.SetString("is_login_play_now", "1");
        Debug.Log("OnConnectionLost:" + evt.Params["reason"].ToString());
        string txt = "Kết nối tới máy chủ bị gián đoạn, vui lòng thử đăng nhập lại.";
        // The reason is matched case-insensitively by substring: text containing "idle" or "kick"
        // gets its own message, and anything else gets the generic one.
        if (evt.Params["reason"].ToString().ToLower().Contains("idle"))
        {
            txt = "Kết nối tới máy chủ bị gián đoạn do người chơi không thực hiện thao tác nào trong thời gian dài. Vui lòng đăng nhập lại";
        }
        else if (evt.Params["reason"].ToString().ToLower().Contains("kick"))
        {
            txt = "Tài khoản của bạn đã đăng nhập vào hệ thống trên thiết bị khác.";
        }
        ModalDialogInstance.Instance.Show("LỖI KẾT NỐI", txt, null, null, "ĐÓNG", delegate
        {
            // LAST_SCENE is set only when the user closes the dialog.
            TELRINIA.Utility.StaticData.LAST_SCENE = "Games";
            BackToLogin();
        });
    }

    void OnResponse(BaseEvent evt)
    {
        string cmd = evt.Params["cmd"] as string;
        ISFSObject data = evt.Params["params"] as SFSObject;
        if (!data.GetBool("status"))
        {
        }
        // Every extension response hides the loading modal, whatever its command.
        ModalLoading.Hide();
        switch (cmd)
        {
            case "GET_GAME_INFO":
                Debug.Log("game config from server: " + data.GetUtfString(Params.JSON_CONFIG));
                Debug.Log(AutoFade.GetLevelCurentPlay());
                // OnLogin has already sent a join for this same level, so the room join is
                // requested a second time here.
                sfs.Send(new JoinRoomRequest(AutoFade.GetLevelCurentPlay()));

                break;
            case "GET_ROOM_INFO":
                // Bet levels, jars and free counts are read from the same reply before the jackpot
                // icons and cash are refreshed.
                GetListMucCuoc(data);
                GetJarsLogin(data);
                GetListFree(data);
                GetJackPotHu();
                Debug.Log("GET_ROOM_INFO");
                HUDCanvas.Instance.ShowPlayerCash();
                break;

            // Refreshes jar values and free counts but not bet levels.
            case "GET_JAR_UPDATE":
                GetJarsUpdate(data);
                GetListFree(data);
                break;
            case "USER_JOIN_ROOM":
                // Answers by asking the last joined room for GET_ROOM_INFO again.
                UserJoinRoom_Response(data);
                break;
            case "Jar":
                GetJars(data);
                break;
            case "broadCast":
                string userName = data.GetUtfString(Params.BROADCAST_USER_NAME);
                double winCash = data.GetDouble(Params.BROADCAST_WIN_CASH);
                string roomName = Commons.GetRoomName(data.GetUtfString(Params.BROADCAST_ROOM_NAME));
                // Builds the win message from the user name, the win formatted by
                // GetFriendlyNumber, and the room name mapped through Commons.GetRoomName.
                string msg = string.Format("Người chơi {0} thắng {1} tại game {2} ", userName, Commons.GetFriendlyNumber(winCash), roomName);
                StartCoroutine(NotificationShowInstance.Init().ShowNoti(string.Empty, msg));

                // Besides the one-off notification, the same text is queued as a looping,
                // normal-priority item in StaticData.BroadCastListItem.
                BroadCastItem newItem = new BroadCastItem(msg, LifeCycle.Loop, BroadcastType.Normal, BroadcastPriority.Normal, string.Empty, 0);
                TELRINIA.Utility.StaticData.BroadCastListItem.Add(newItem);
                break;
        }
    }

    private void GetListFree(ISFSObject param)
    {
        // Stores the three free counts from Free_1, Free_2 and Free_3 in StaticData.
        StaticData.FREE_1 = param.GetInt("Free_1");
        StaticData.FREE_2 = param.GetInt("Free_2");
        StaticData.FREE_3 = param.GetInt("Free_3");
    }

    /// <summary>
    /// All jackpot images are hidden first. The checkJackpotEvent row for nameLobby (0 Diamond, 1
    /// HoaQua, 2 AiCap) then decides each index: 0 hides it, and a value v shows it with
    /// listImgAniHu[v - 2]. Any other nameLobby leaves all of them hidden.
    /// </summary>
    void GetJackPotHu()
    {
        for (int i = 0; i < listAniHu.Length; i++)
        {
            listAniHu[i].gameObject.SetActive(false);
        }

        if (StaticData.nameLobby == "Diamond")
        {
            for (int i = 0; i < StaticData.checkJackpotEvent[0].Length; i++)
            {
                if (StaticData.checkJackpotEvent[0][i] != 0)
                {
                    listAniHu[i].gameObject.SetActive(true);
                    listAniHu[i].gameObject.GetComponent<Image>().sprite = listImgAniHu[StaticData.checkJackpotEvent[0][i] - 2];
                }
                else
                {
                    listAniHu[i].gameObject.SetActive(false);
                }
            }

        }
        else if (StaticData.nameLobby == "HoaQua")
        {
            for (int i = 0; i < StaticData.checkJackpotEvent[1].Length; i++)
            {
                if (StaticData.checkJackpotEvent[1][i] != 0)
                {
                    listAniHu[i].gameObject.SetActive(true);
                    listAniHu[i].gameObject.GetComponent<Image>().sprite = listImgAniHu[StaticData.checkJackpotEvent[1][i] - 2];
                }
                else
                {
                    listAniHu[i].gameObject.SetActive(false);
                }
            }
        }
        else if (StaticData.nameLobby == "AiCap")
        {
            for (int i = 0; i < StaticData.checkJackpotEvent[2].Length; i++)
            {
                if (StaticData.checkJackpotEvent[2][i] != 0)
                {
                    listAniHu[i].gameObject.SetActive(true);
                    listAniHu[i].gameObject.GetComponent<Image>().sprite = listImgAniHu[StaticData.checkJackpotEvent[2][i] - 2];
                }
                else
                {
                    listAniHu[i].gameObject.SetActive(false);
                }
            }
        }
    }



    ////Lấy list mức cược về
    void GetListMucCuoc(ISFSObject param)
    {
        // Overwrites the StaticData bet levels, which Awake shows on the next load.
        StaticData.MUC_CUOC_1 = param.GetDouble("Bet_1");
        StaticData.MUC_CUOC_2 = param.GetDouble("Bet_2");
        StaticData.MUC_CUOC_3 = param.GetDouble("Bet_3");

        // Index 0 always shows 0, matching Click's index-0 branch that sets MUC_CUOC to 0 without
        // parsing.
        mucCuocTxt[0].text = (0).ToString();
        mucCuocTxt[1].text = Commons.GetFriendlyNumber(StaticData.MUC_CUOC_1);
        mucCuocTxt[2].text = Commons.GetFriendlyNumber(StaticData.MUC_CUOC_2);
        mucCuocTxt[3].text = Commons.GetFriendlyNumber(StaticData.MUC_CUOC_3);
    }


    private void GetJarsUpdate(ISFSObject param)
    {
        // The three jar readers differ only in the key they read: Jar_Update, Jar_Login or Jar.
        displayJar(param.GetUtfString("Jar_Update"));
    }

    private void GetJarsLogin(ISFSObject param)
    {
        displayJar(param.GetUtfString("Jar_Login"));
    }

    private void GetJars(ISFSObject param)
    {
        displayJar(param.GetUtfString("Jar"));
    }

    void displayJar(string value)
    {
        List<double> jarCuoc = new List<double> { 0, 0, 0 };
        // The SplitJar result replaces the list, so its starting zeros are never used, and that
        // result needs at least three values.
        jarCuoc = Commons.SplitJar(value);
        // Each label animates over 0.5 seconds from the number it shows now to the new jar value.
        StartCoroutine(Commons.CurrencyChange(huCuoc[1], double.Parse(huCuoc[1].text), jarCuoc[0], .5f, true));
        StartCoroutine(Commons.CurrencyChange(huCuoc[2], double.Parse(huCuoc[2].text), jarCuoc[1], .5f, true));
        StartCoroutine(Commons.CurrencyChange(huCuoc[3], double.Parse(huCuoc[3].text), jarCuoc[2], .5f, true));

    }

    void UpDateJar()
    {
        ISFSObject param = SFSObject.NewInstance();
        param.PutUtfString("deviceType", Config.PLATFORM);
        // Sends GET_JAR_UPDATE with the device type to the last joined room; OnResponse handles
        // the reply.
        sfs.Send(new ExtensionRequest("GET_JAR_UPDATE", param, sfs.LastJoinedRoom));
    }

    void OnJoinRoom(BaseEvent evt)
    {
        // Every room join, including the one requested after login, asks that room for
        // GET_ROOM_INFO.
        ISFSObject param = SFSObject.NewInstance();
        param.PutUtfString("deviceType", Config.PLATFORM);
        sfs.Send(new ExtensionRequest("GET_ROOM_INFO", param, sfs.LastJoinedRoom));
        Debug.Log("OnJoinRoom Lobby");
    }

    void OnLogin(BaseEvent evt)
    {
        ISFSObject param = SFSObject.NewInstance();
        param.PutUtfString("deviceType", Config.PLATFORM);
        // GET_GAME_INFO goes to the zone without a room, and the join for the current level
        // follows at once.
        sfs.Send(new ExtensionRequest("GET_GAME_INFO", param));
        sfs.Send(new JoinRoomRequest(AutoFade.GetLevelCurentPlay()));
        ModalLoading.Hide();
    }

    void OnLoginError(BaseEvent evt)
    {
        Debug.Log(evt.Params["errorMessage"].ToString());
        int iErrorCode = 0;
        // If errorCode is not an integer, TryParse leaves 0, so the error counts as retryable.
        int.TryParse(evt.Params["errorCode"].ToString(), out iErrorCode);
        // A first failure with any code other than 6 re-signs in once with the stored name and the
        // MD5 of the stored password. A later failure, or code 6, shows the dialog, using the
        // server's own message for code 6.
        if (retryLoginCount == 0 && iErrorCode != 6)
        {
            retryLoginCount++;
            ModalLoading.Show();
            string uname = UserData.GetString("uname");
            string upass = Util.CalculateMD5Hash(UserData.GetString("password"));
            StartCoroutine(Commons.SignIn(uname, upass, delegate (TELRINIA.Entities.SvcUserResult svcResult)
            {
                if (svcResult != null && svcResult.messages.Count == 0)
                {
                    // The fresh user data replaces StaticData.user, so the retried login uses its
                    // new login code.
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
        else
        {
            StaticData.LAST_SCENE = "Games";
            ModalLoading.Hide();
            string txt = "Không kết nối được tới máy chủ, vui lòng thử lại sau.";
            if (iErrorCode == 6)
                txt = evt.Params["errorMessage"].ToString();
            ModalDialogInstance.Instance.Show("LỖI KẾT NỐI", txt, null, null, "ĐÓNG", BackToLogin);
        }
    }

    void OnInvitation(BaseEvent evt)
    {
        // Invitations are shown only while setting_invite is true, and it counts as true when
        // unset.
        if (UserData.GetBool("setting_invite", true))
        {
            Sfs2X.Entities.Invitation.Invitation invitation = evt.Params["invitation"] as Sfs2X.Entities.Invitation.Invitation;
            string msg = invitation.Params.GetUtfString(Params.MSG);
            string zoneName = invitation.Params.GetUtfString("zone_name");
            int roomId = invitation.Params.GetInt(Params.ROOMID);
            string roomPassword = invitation.Params.GetUtfString(Params.PASSWORD);
            string host = invitation.Params.ContainsKey(Params.HOST) ? invitation.Params.GetUtfString(Params.HOST) : Config.SFS_DEFAULT_HOST;
            Debug.Log("Invite from room " + roomId);

            ModalDialogInstance.Init().Show(string.Empty, msg, "Từ chối", () =>
            {
                roomId = -1;
                roomPassword = string.Empty;
                zoneName = string.Empty;
            }, "Đồng ý", () =>
            {
                ModalLoading.Show();
                // Accepting joins the room with its password when the invitation's zone is empty
                // or equals the current zone.
                if (!string.IsNullOrEmpty(zoneName) && !zoneName.Equals(sfs.CurrentZone))
                {
                }
                else
                {
                    Util.JoinRoom(roomId, roomPassword);
                }
            });

        }
    }

    void SendLoginRequest()
    {
        ISFSObject param = SFSObject.NewInstance();
        // Logs in with userId as the name and an empty password, sending the login code in the
        // request parameters.
        param.PutUtfString(Params.LOGIN_CODE, StaticData.user.gameLoginCode);
        string zone = StaticData.SELECTED_GAME;
        if (StaticData.user.gameRoomId > 0)
        {
            zone = StaticData.user.gameZone;
            Debug.Log(StaticData.user.gameZone);
        }
        Debug.Log("Login to zone: " + zone);
        Debug.Log(StaticData.user.gameZone);
        string uname = StaticData.user.userId;
        sfs.Send(new LoginRequest(uname, string.Empty, zone, param));
    }

    private void UserJoinRoom_Response(ISFSObject pms)
    {
        ISFSObject param = SFSObject.NewInstance();
        param.PutUtfString("deviceType", Config.PLATFORM);
        sfs.Send(new ExtensionRequest("GET_ROOM_INFO", param, sfs.LastJoinedRoom));
        Debug.Log(string.Format("Join room response - {0:HH:mm:ss}", DateTime.Now));
    }

    void BackToLogin()
    {
        // Listeners are removed before Disconnect so this scene's handlers, OnConnectionLost among
        // them, do not run for it. Clearing ConnectionManager.Connection makes the next scene
        // create a new client.
        if (sfs != null)
        {
            sfs.RemoveAllEventListeners();
            if (sfs.IsConnected)
            {
                sfs.Disconnect();
            }
            sfs = null;
            ConnectionManager.Connection = sfs;
        }
        AutoFade.LoadLevel("Games");
    }

    public void LoadLeveCurent()
    {
        // Level names are compared case-insensitively. Any level other than AiCap or HoaQua uses
        // background 2 and the Diamond icons.
        string scene = TELRINIA.Utility.AutoFade.GetLevelCurentPlay();
        if (string.Compare(scene, "AiCap", true) == 0)
        {
            BackGround.sprite = listBackGround[0];
        }
        else if (string.Compare(scene, "HoaQua", true) == 0)
        {
            BackGround.sprite = listBackGround[1];
        }
        else
        {
            BackGround.sprite = listBackGround[2];
        }

        Debug.Log("---------------------------------   " + scene);
        for (int i = 0; i < listIcon.Length; i++)
        {
            if (string.Compare(scene, "HoaQua", true) == 0 || string.Compare(scene, "AiCap", true) == 0)
            {
                // Only AiCap and HoaQua reset icon scale to 1; other levels keep the scale set in
                // the scene.
                listIcon[i].rectTransform.localScale = new Vector3(1, 1, 1);
            }
            if (string.Compare(scene, "AiCap", true) == 0)
            {
                listIcon[i].sprite = listIconAiCap[i];
            }
            else if (string.Compare(scene, "HoaQua", true) == 0)
            {
                listIcon[i].sprite = listIconHoaQua[i];
            }
            else
            {
                listIcon[i].sprite = listIconDiamond[i];
            }
        }
    }

    public void Click(int index)
    {
        // Starts loading the current level, then records the choice in StaticData.
        string scene = AutoFade.GetLevelCurentPlay();
        AutoFade.LoadLevel(scene);
        if (index == 0)
        {
            StaticData.MUC_CUOC = 0;
        }
        else
        {
            // The label text is parsed as the bet, so it must be a plain number. For example,
            // index 2 takes its bet from mucCuocTxt[2] and sets JAR_INDEX to 2.
            StaticData.MUC_CUOC = double.Parse(mucCuocTxt[index].text);
        }
        StaticData.JAR_INDEX = index;
        double jar_value = 0;
        // Jar text that does not parse leaves JAR_VALUE_ONLOAD at 0.
        double.TryParse(huCuoc[index].text, out jar_value);
        StaticData.JAR_VALUE_ONLOAD = jar_value;
    }

    public void backToMain()
    {
        Debug.Log("backToMain");
        // Acts on ConnectionManager.Connection rather than the local client, sending a logout and
        // removing listeners before disconnecting.
        ConnectionManager.Connection.Send(new LogoutRequest());
        ConnectionManager.Connection.RemoveAllEventListeners();
        ConnectionManager.Connection.Disconnect();
        ConnectionManager.Connection = null;
        AutoFade.LoadLevel("Games");
    }
}
