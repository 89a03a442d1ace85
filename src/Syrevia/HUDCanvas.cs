/*
 * Runs the HUD and its draggable menu. On start it restores the sound settings from PlayerPrefs,
 * and it opens and closes many dialog panels, launches mini games and asks the server about mail
 * and gift codes. The live instance is published through the static Instance field, which Start
 * sets and which static Show, Hide and GetInstance read; before any Start has run it is null.
 * Dragging works in two steps: OnPointerDown records the grab offset, then Menu_OnDrag clamps the
 * position to borders computed in Awake. A drag sets isDrag, so the click that ends it is
 * swallowed by Menu_OnClick. Launching a mini game sets isDisplayMiniGame, hides the menu and
 * starts the light pulse, after which _hideMenu shrinks this object to zero scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Syrevia;
using UnityEngine.UI;
using DG.Tweening;
using System.Text;
using Facebook.MiniJSON;
using Facebook;
using System;
using TELRINIA.Utility;
using TELRINIA.UI.Prefaps;
using Syrevia.ChatPopup;
using TELRINIA.UI.Game;

namespace Syrevia {
    public class HUDCanvas : MonoBehaviour
    {
        public GameObject btnThoat;
        public Button btnDangNhap;
        public Button btnDangKi;
        public Button btnFacebook;
        public GameObject ObjectHideOnPlayNow;
        public GameObject LogIn;
        public GameObject btnDoiThuong, btnHotline;
        public GameObject AvartarBG;
        public GameObject PanelReadNews;
        public RectTransform PanelNewsList;
        public GameObject LogoMini;
        static bool create;
        /// <summary>
        /// Set to false by load_scene_login and to true by load_scene_dangky, so it records which
        /// of the two panels was opened last.
        /// </summary>
        public bool showRegister = false;
        public GameObject _btn_XepHang, _btn_BangThuong;
        public Transform transHUDCanvas;
        public GameObject PopupPanel;
        public GameObject PayTablePopup, playerInfoDialog, settingDialog, Avatar, GiftDialog, RankingDialog,
            napTienDialog, doiThuongDialog, vongQuayDialog,mailBox;
        public GameObject ChatPanel, ChatDialog;
        public GameObject red_icon_mail;
        public GameObject jackpostIcon;
        public Image myAvatar, IconAvatar;
        public GameObject imgXu, SendMess, friend, EventDialog;
        public GameObject TxtHuCash;
        public Text HuText, Hotline;

        public int[,] huGame = new int[3, 3];

        public GameObject panelEvent, btnChitietvip, logoVip, btnNapTien, btnTipVip, imgNap;

        public Sprite imgTipVip, imgNapCoin;

        public GameObject panelLogin, panelDangKy, itemChatGifCode, itemChatNew, listMessagePanel;

        public Animation aniChatNew;

        public GameObject MenuDetail;
        public ChatPopupManager chatPopup;

        public GameObject MenuLight;
        public GameObject objPokerMini, objRoullete, obj3CayMini, TaixiuMini;
        public GameObject topUserPopup, btnChangerPass, effectNap;

        public GameObject GioVangPopup;

        public GameObject GiftCodePanel;
        public GameObject RelidPanel;
        public Text txtGifCode;

        public AudioSource[] list_audio;
        public AudioSource SoundBackGround, TayDuSoundBg, MyNhanSoundBg;

        /// <summary>
        /// Handle of the running menu move; _showMenu and _hideMenu stop it before starting their
        /// own, so two moves never fight over MenuDetail's position.
        /// </summary>
        Coroutine cMenuAntimation = null;
        /// <summary>
        /// Toggled by _showMenu and _hideMenu, and read by Menu_OnClick to decide which of the two
        /// to run.
        /// </summary>
        bool isShowMenu = false;
        /// <summary>
        /// Set by Menu_OnDrag and cleared by the next Menu_OnClick, which then returns without
        /// toggling, so releasing a drag does not also open or close the menu.
        /// </summary>
        bool isDrag = false;
        /// <summary>
        /// Enumerator that Menu_OnClick starts when the menu hides and stops when the menu shows.
        /// </summary>
        public IEnumerator LightAnimShow = null;
        /// <summary>
        /// Guard set by each mini-game launcher so a second launch is ignored while it is true; it
        /// also makes _hideMenu collapse this object to zero scale once the move finishes.
        /// </summary>
        public bool isDisplayMiniGame = false;

        public GameObject BtnAds;
        public Transform ListAds;
        public float posAdsX;

        /// <summary>
        /// Clamp limits for this object's centre, computed once in Awake, so that half the object's
        /// width and height always stay inside the screen.
        /// </summary>
        float leftBorder;
        float rightBorder;
        float topBorder;
        float botBorder;

        public GameObject btnVongQuay;
        public GameObject notiIconVongQuay, notiIconNhiemVu, notiNumberIcon;
        public Text txtNotiNumber;
        /// <summary>
        /// Counters read by SetIconNew, which stores their sum in notiNumberNew.
        /// </summary>
        public int notiNumberVongQuay, notiNumberNhiemVu, notiNumberNew;


        public GameObject dot;
        public Transform scrollDot;

        public Sprite dot1, dot2;

        public GameObject EventContenPanal;
        public GameObject ScrollEvent;
        public GameObject ItemGioVang, XengFree;
        public Button btnHideChat , btnChat;
        public GameObject PanelHistory;
        /// <summary>
        /// Static handle to the HUD; each Start overwrites it, so the most recently started
        /// HUDCanvas wins.
        /// </summary>
        public static HUDCanvas Instance;

        void Start()
        {
            Instance = this;   
            // sound_fx turns effects on only when it holds the string "1"; any other value,
            // including a missing key, means off.
            if(PlayerPrefs.GetString("sound_fx").Equals("1"))
            {
                if(StaticData.IN_GAME_PLAY)
                {
                    // Only during game play are all AudioSources in the scene found and set to
                    // full or zero volume; otherwise only the StaticData flag changes.
                    list_audio = FindObjectsOfType<AudioSource>();
                    foreach (AudioSource temp in list_audio)
                    {
                        temp.volume = 1;
                    }
                }
                StaticData.SOUND_EFFECT_ON = true;
               
            }
            else
            {
                if(StaticData.IN_GAME_PLAY)
                {
                    list_audio = FindObjectsOfType<AudioSource>();
                    foreach (AudioSource temp in list_audio)
                    {
                        temp.volume = 0;
                    }
                }
                StaticData.SOUND_EFFECT_ON = false;
            }    
            if(PlayerPrefs.GetString("sound_bg").Equals("1"))
            {
                // The scene name stored in SOUND_IS_PLAYING picks which of the three background
                // sources plays, with "Games" and "Diamond" sharing SoundBackGround; for any other
                // name the volumes are left as they are, yet the flag is still set to on.
                if(StaticData.SOUND_IS_PLAYING == "Games" || StaticData.SOUND_IS_PLAYING == "Diamond")
                {
                    setVolume(1.0f, 0f, 0f);
                }
                else if(StaticData.SOUND_IS_PLAYING == "HoaQua")
                {
                    setVolume(0f, 1.0f, 0f);
                }
                else if (StaticData.SOUND_IS_PLAYING == "AiCap")
                {
                    setVolume(0f, 0f, 1.0f);
                }
                StaticData.SOUND_BACKGROUND_ON = true;
            }
            else
            {
                // Only SoundBackGround is muted here; TayDuSoundBg and MyNhanSoundBg keep their
                // current volume.
                SoundBackGround.volume = 0f;
                StaticData.SOUND_BACKGROUND_ON = false ;
            }    
            _btn_XepHang.SetActive(false);
            _btn_BangThuong.SetActive(false);
            Hotline.text = Config.KW_CONTACT_PHONE;
            // PlayNow equal to 1 hides the doiThuong and hotline buttons, the avatar and its
            // background, and shows LogoMini; otherwise only the avatar and its background are
            // switched on, and the other objects keep their scene state.
            if (PlayerPrefs.GetInt("PlayNow") == 1)
            {
                btnDoiThuong.SetActive(false);
                btnHotline.SetActive(false);               
                AvartarBG.SetActive(false);
                Avatar.SetActive(false);
                LogoMini.SetActive(true);
            }
            else
            {
                AvartarBG.SetActive(true);
                Avatar.SetActive(true);
            }

        }

        /// <summary>
        /// Arguments map in order to SoundBackGround, TayDuSoundBg and MyNhanSoundBg, so
        /// setVolume(0, 1, 0) leaves only TayDuSoundBg audible.
        /// </summary>
        public void setVolume(float TqVolum, float TdVolume,float MnVolume)
        {
            SoundBackGround.volume = TqVolum;
            TayDuSoundBg.volume = TdVolume;
            MyNhanSoundBg.volume = MnVolume;
            
        }    

        

        /// <summary>
        /// Returns whatever Start last stored, which is null before any HUDCanvas has started.
        /// </summary>
        public static HUDCanvas GetInstance()
        {
            return Instance;
        }
        /// <summary>
        /// Runs before Start, so the borders are ready before any drag. The cast below requires
        /// this object to carry a RectTransform.
        /// </summary>
        void Awake()
        {
            // Zero scale hides the HUD without deactivating it, so this component keeps receiving
            // callbacks.
            if(!UserData.IsGameMiniEnable())
            {
                gameObject.transform.localScale = new Vector3(0, 0, 0);
            }
            
            // For example, a 200 by 100 rect on a 1920 by 1080 screen, with rect units equal to
            // pixels, gives left 100, right 1820, bottom 50 and top 1030.
            RectTransform rt = (RectTransform)transform;
            leftBorder = rt.rect.width / 2;
            rightBorder = Screen.width - rt.rect.width / 2;
            topBorder = Screen.height - rt.rect.height / 2;
            botBorder = rt.rect.height / 2;
            MenuLight.SetActive(true);
           
        }
        /// <summary>
        /// Raised by OnDestroy of any HUDCanvas; nothing in this class clears it again.
        /// </summary>
        public static bool applicationIsQuitting = false;

        public void OnDestroy()
        {

            applicationIsQuitting = true;
        }

        public void close_panel_readnews()
        {
            PanelReadNews.SetActive(false);
        }
        public void close_panel_history()
        {
            PanelHistory.SetActive(false);
        }
        public void open_panel_history()
        {
            PanelHistory.SetActive(true);
        }
        public void open_chat_panel()
        {
            ChatPanel.SetActive(true);
            // Stops the new-message animation and restores scale 1, so the entry does not freeze
            // mid-pulse.
            itemChatNew.GetComponent<Animator>().enabled = false;
            itemChatNew.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            itemChatGifCode.SetActive(false);

            // Each message item's vertical layout is forced to recompute immediately rather than
            // at the end of the frame, and the list height grows by one unit per item; the list
            // layout itself is then rebuilt and grown by one more unit.
            foreach (Transform item in listMessagePanel.transform)
            {
                VerticalLayoutGroup itemLayout = item.gameObject.GetComponent<VerticalLayoutGroup>();
                Canvas.ForceUpdateCanvases();
                itemLayout.CalculateLayoutInputHorizontal();
                itemLayout.CalculateLayoutInputVertical();
                itemLayout.SetLayoutHorizontal();
                itemLayout.SetLayoutVertical();

                listMessagePanel.GetComponent<RectTransform>().sizeDelta = new Vector2(listMessagePanel.GetComponent<RectTransform>().sizeDelta.x, listMessagePanel.GetComponent<RectTransform>().sizeDelta.y + 1);
            }

            VerticalLayoutGroup listLayout = listMessagePanel.GetComponent<VerticalLayoutGroup>();
            Canvas.ForceUpdateCanvases();
            listLayout.CalculateLayoutInputHorizontal();
            listLayout.CalculateLayoutInputVertical();
            listLayout.SetLayoutHorizontal();
            listLayout.SetLayoutVertical();

            listMessagePanel.GetComponent<RectTransform>().sizeDelta = new Vector2(listMessagePanel.GetComponent<RectTransform>().sizeDelta.x, listMessagePanel.GetComponent<RectTransform>().sizeDelta.y + 1);
           
            // Every call shifts the list up by another 150 units relative to where it currently
            // is.
            listMessagePanel.GetComponent<RectTransform>().localPosition = new Vector3(listMessagePanel.GetComponent<RectTransform>().localPosition.x, listMessagePanel.GetComponent<RectTransform>().localPosition.y + 150f, listMessagePanel.GetComponent<RectTransform>().localPosition.z);
            btnChat.gameObject.SetActive(false);
        }

        public void relidPanel_CloseClick()
        {
            RelidPanel.SetActive(false);
        }
        /// <summary>
        /// Unlike reLid_Onclick, this also sets StaticData.isRelid and closes RelidPanel before
        /// swapping doiThuongDialog for napTienDialog.
        /// </summary>
        public void open_ReLid()
        {
            StaticData.isRelid = true;
            RelidPanel.SetActive(false);
            doiThuongDialog.SetActive(false);
            napTienDialog.SetActive(true);
        }
        public void napVaoDienThoai()
        {
            // Builds a tel: URI around StaticData.CARD_CODE and hands it to the operating system
            // through Application.OpenURL.
            Application.OpenURL("tel://*100*" + StaticData.CARD_CODE  + "#");
        }
        public void btn_GioVangOnclick()
        {
            GioVangPopup.SetActive(true);
        }
        public void btn_CloseGioVangOnclick()
        {
            GioVangPopup.SetActive(false);
        }
        /// <summary>
        /// Requests the user's inbox from the Blaze endpoint. It lights red_icon_mail when any mail
        /// has state "0" and clears it when the data list is null; a network error shows a
        /// connection dialog and leaves the icon unchanged.
        /// </summary>
        public void loadMailState()
        {
            var obj = new Dictionary<string, string>();
            obj.Add("userId", StaticData.user.userId);
            StartCoroutine(Commons.GetDataAPI(Commons.URLEndpoint.Blaze, "user/get-mail-inbox", obj, (www) =>
            {
                if (www.error == null)
                {
                    IDictionary data = (IDictionary)Json.Deserialize(www.downloadHandler.text);
                    IList mails = (IList)data["data"];
                    if (mails != null)
                    {
                        var unRead = false;
                        // The scan stops at the first unread mail; for example, states 1, 0, 1
                        // light the icon after checking two items.
                        for (int i = 0; i < mails.Count; i++)
                        {
                            IDictionary it = (IDictionary)mails[i];
                            if (it["state"].ToString().Equals("0"))
                            {
                                unRead = true;
                                break;
                            }
                        }
                        red_icon_mail.SetActive(unRead);
                    }
                    else
                    {
                        red_icon_mail.SetActive(false);
                    }
                }
                else
                {
                    ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
                }
            }));
        }

        public void btnGift_OK_Onclick()
        {
            // Empty input only shows a prompt, and nothing is sent.
            if (txtGifCode.text == string.Empty)
            {
                ModalDialogInstance.Init().Show(null, "Vui lòng nhập mã Gift Code");
            }
            else
            {
               
                GiftCodeJs data = new GiftCodeJs();
                data.userId = StaticData.user.userId;
                data.giftCode = txtGifCode.text;
                string json = JsonUtility.ToJson(data);
                // Posts the user id and code as JSON with the access token. On statusCode "Ok"
                // only the input field is cleared; any other status shows the first server
                // message.
                StartCoroutine(Commons.PostDataBlaze("/user/do-use-giftcode", json, StaticData.user.accessToken, (www) =>
                {
                    if (www.error == null)
                    {
                        Debug.Log(www.downloadHandler.text);
                        IDictionary outerData = (IDictionary)Json.Deserialize(www.downloadHandler.text);
                        var outerStatus = outerData["statusCode"].ToString();
                        IList lstParam = (IList)outerData["messages"];
                        // This line is read before the status check, so the response must carry at
                        // least one message even on success.
                        string param = lstParam[0].ToString();
                        if (outerStatus.Equals("Ok"))
                        {
                            IDictionary data = (IDictionary)outerData["data"];
                            string amt = data["amt"].ToString();
                            txtGifCode.text = string.Empty;
                        }
                        else
                        {
                            ModalDialogInstance.Init().Show("THÔNG BÁO", param);
                        }

                    }
                    else
                    {
                        ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
                    }
                }));
            }
        }

        /// <summary>
        /// Each counter's badge shows only when that counter is positive, and the total badge shows
        /// their sum. For example, 2 and 3 give badges 2, 3 and 5, while 0 and 0 hide all three.
        /// </summary>
        public void SetIconNew()
        {
            notiNumberNew = notiNumberNhiemVu + notiNumberVongQuay;
            if (notiNumberVongQuay > 0)
            {
                notiIconVongQuay.SetActive(true);
                notiIconVongQuay.GetComponentInChildren<Text>().text = notiNumberVongQuay.ToString();
            }
            else
            {
                notiIconVongQuay.SetActive(false);
            }
            if (notiNumberNhiemVu > 0)
            {
                notiIconNhiemVu.SetActive(true);
                notiIconNhiemVu.GetComponentInChildren<Text>().text = notiNumberNhiemVu.ToString();
            }
            else
            {
                notiIconNhiemVu.SetActive(false);
            }
            if (notiNumberNew > 0)
            {
                notiNumberIcon.SetActive(true);
                txtNotiNumber.text = notiNumberNew.ToString();
            }
            else
            {
                notiNumberIcon.SetActive(false);
            }
        }
       
        public void open_XengFree()
        {
            XengFree.SetActive(true);
        }
        public void btnGiftCode()
        {
            // Play-now sessions are sent to login instead; otherwise the gift code panel opens
            // with an empty field.
            if (UserData.GetBool("is_login_play_now", false))
            {
                Commons.needLogin();
            }
            else
            {
                GiftCodePanel.SetActive(true);
                txtGifCode.text = string.Empty;
            }
        }

        public void load_scene_login()
        {
            panelLogin.SetActive(true);
            showRegister = false;
        }

        public void load_scene_dangky()
        {
            panelDangKy.SetActive(true);
            showRegister = true;
        }
        public void reLid_Onclick()
        {
            Debug.Log ("reLid click----------------------------");
            doiThuongDialog.SetActive(false);
            napTienDialog.SetActive(true);
        }
        public void close_GiftCode()
        {
            GiftCodePanel.SetActive(false);
        }

        /// <summary>
        /// Reactivates the parent object, not this one, and only when mini games are enabled; Hide
        /// deactivates the parent unconditionally.
        /// </summary>
        public static void Show()
        {
            if (UserData.IsGameMiniEnable())
            {
                Instance.transform.parent.gameObject.SetActive(true);
            }
        }
        public static void Hide()
        {
            Instance.transform.parent.gameObject.SetActive(false);
        }
        public void Menu_OnClick()
        {
            Debug.Log("Menu_OnClick");
            // A click arriving right after a drag is consumed here just to clear isDrag.
            if (Instance.isDrag)
            {
                Instance.isDrag = false;
                return;
            }
            if (Instance.isShowMenu)
            {
                // Hiding runs as a coroutine and resumes the light pulse; showing does the reverse
                // by stopping the pulse and hiding the light.
                StartCoroutine(_hideMenu());
                MenuLight.SetActive(true);
                StartCoroutine(LightAnimShow);
            }
            else
            {
                Instance._showMenu();
                StopCoroutine(LightAnimShow);
               MenuLight.SetActive(false);
            }
        }
        float offsetY, offsetX;

        /// <summary>
        /// Stores the gap between this object and the pointer, so a drag keeps the grab point under
        /// the finger instead of snapping the centre to it.
        /// </summary>
        public void OnPointerDown()
        {
            float xVal = Input.mousePosition.x;
            float yVal = Input.mousePosition.y;
            offsetX = transform.position.x - xVal;
            offsetY = transform.position.y - yVal;
        }
        /// <summary>
        /// For example, offsetX of -20 and pointer x of 50 give 30, which leftBorder 100 clamps up
        /// to 100. Both axes are clamped the same way before the position is set.
        /// </summary>
        public void Menu_OnDrag()
        {
            Instance.isDrag = true;

            float xVal = Input.mousePosition.x + offsetX;
            if (xVal < leftBorder)
            {
                xVal = leftBorder;
            }
            if (xVal > rightBorder)
            {
                xVal = rightBorder;
            }
            float yVal = Input.mousePosition.y + offsetY;
            if (yVal < botBorder)
            {
                yVal = botBorder;
            }
            if (yVal > topBorder)
            {
                yVal = topBorder;
            }
            transform.position = new Vector2(xVal, yVal);
        }
        /// <summary>
        /// Places the mini game at the centre and in front of its siblings, then hides the menu and
        /// starts LightAnim. That coroutine is not stored, so it runs until this object is disabled
        /// or destroyed.
        /// </summary>
        public void BaCay_OnClick()
        {
            if (!isDisplayMiniGame)
            {
                isDisplayMiniGame = true;
                obj3CayMini.SetActive(true);
                // FindObjectOfType only finds active objects, so the SetActive call just above is
                // what makes this manager findable.
                Mini3CayCardManager manager = GameObject.FindObjectOfType<Mini3CayCardManager>();
                manager.ShowPopup();
                obj3CayMini.transform.localPosition = Vector3.zero;
                obj3CayMini.transform.SetAsLastSibling();
                StartCoroutine(_hideMenu());
                StartCoroutine(LightAnim());
            }
        }
        /// <summary>
        /// Same sequence as BaCay_OnClick, applied to the poker mini game.
        /// </summary>
        public void Poker_OnClick()
        {
            if (!isDisplayMiniGame)
            {
                isDisplayMiniGame = true;
                objPokerMini.SetActive(true);
                MiniPokerCardManager manager = GameObject.FindObjectOfType<MiniPokerCardManager>();
                manager.ShowPopup();
                objPokerMini.transform.localPosition = Vector3.zero;
                objPokerMini.transform.SetAsLastSibling();
                StartCoroutine(_hideMenu());
                StartCoroutine(LightAnim());
            }
        }

        /// <summary>
        /// Moves MenuDetail from its current local position to the origin at full scale, stopping
        /// any move that is still running first.
        /// </summary>
        void _showMenu()
        {
            if (cMenuAntimation != null)
            {
                StopCoroutine(cMenuAntimation);
            }
            isShowMenu = true;
            cMenuAntimation = StartCoroutine(Commons.MoveObjectToLocalPos(MenuDetail.gameObject, 
                MenuDetail.gameObject.transform.localPosition, 
                Vector3.zero, Vector3.one));
        }
        /// <summary>
        /// Moves MenuDetail to 320 along local z at zero scale. Only after that move ends does it
        /// collapse the whole HUD, and only if a mini game is open.
        /// </summary>
        IEnumerator _hideMenu()
        {
            if (cMenuAntimation != null)
            {
                StopCoroutine(cMenuAntimation);
            }
            isShowMenu = false;
            // The yielded value is the new Coroutine itself, so this method waits for the whole
            // move to finish.
            yield return cMenuAntimation = StartCoroutine(Commons.MoveObjectToLocalPos(MenuDetail.gameObject, 
                MenuDetail.gameObject.transform.localPosition, 
                Vector3.forward * 320f, Vector3.zero));
            if (isDisplayMiniGame)
            {
                gameObject.transform.localScale = new Vector3(0, 0, 0);
            }
        }

        /// <summary>
        /// Unlike the other launchers, this one also opens the chat panel and places the game 155
        /// units right of centre; the light pulse starts before the menu hides.
        /// </summary>
        public void taiXiuOnClick()
        {
            if (!isDisplayMiniGame)
            {
                isDisplayMiniGame = true;
                TaixiuMini.SetActive(true);
                MiniTaiXiuController manager = GameObject.FindObjectOfType<MiniTaiXiuController>();
                manager.ShowPopup();
                open_chat_panel();
                TaixiuMini.transform.localPosition = new Vector3(155f, 0, 0);
                TaixiuMini.transform.SetAsLastSibling();
                StartCoroutine(LightAnim());
                StartCoroutine(_hideMenu());
            }
        }
        public void BtnDoiThuong()
        {
            doiThuongDialog.SetActive(true);
        }

        public void profile_Click()
        {
            playerInfoDialog.SetActive(true);
            // Copies the HUD avatar sprite into the profile dialog each time it opens.
            myAvatar.sprite = IconAvatar.sprite;
        }
        public void ranking_Click()
        {
            RankingDialog.SetActive(true);
        }
        public void setting_Click()
        {
            settingDialog.SetActive(true);
        }
        public void NapTien_Click()
        {
            napTienDialog.SetActive(true);
        }
        public void btn_PayTable()
        {
            PayTablePopup.SetActive(true);
        }

        public void btnHotLine_Onclick()
        {
            Commons.OpenCall();
        }
        public void btnGiftClick()
        {
            GiftDialog.SetActive(true);
        }
        public void btnCSKH()
        {
            SendMess.SetActive(true);
        }
        public void fanpageOnClick()
        {
            Application.OpenURL("https://www.facebook.com/");
        }
        public void btnEventOnClick()
        {
            EventDialog.SetActive(true);
            // addEvents runs as a coroutine owned by this HUD, not by EventDialog, so it stops if
            // this object is disabled.
            StartCoroutine(EventDialog.GetComponent<EventDilog>().addEvents());
        }
        public void LoadEventDetail(string Id)
        {
            Debug.Log("Id");
            EventDialog.SetActive(true);
            EventDialog.GetComponent<EventDilog>().LoadEventById(Id);
        }
        public void btnMailBox_Onclick()
        {
            mailBox.SetActive(true);
            loadMailState();
        }
        /// <summary>
        /// In SlotLobby or Games the scene's own handler takes over and the method returns. In any
        /// other scene it loads SlotLobby only when the DimondController is neither spinning nor in
        /// checkDaoVang; otherwise the click does nothing.
        /// </summary>
        public void LogoutClick()
        {


            // Looked up before the switch; in the Games scene a GamesController must exist, or the
            // call below throws.
            GamesController games = GameObject.FindObjectOfType<GamesController>();
            switch (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)
            {
                case "SlotLobby":
                    SlotLobby.instance.backToMain();
                    return;
                case "Games":
                    games.LogoutClick();
                    return;
                 
            }

            // Any scene other than the two above must contain a DimondController.
            if (GameObject.FindObjectOfType<DimondController>().isSpining || GameObject.FindObjectOfType<DimondController>().checkDaoVang)
            {

            }
            else
            {
                AutoFade.LoadLevel("SlotLobby");
                imgXu.SetActive(true);
                jackpostIcon.SetActive(false);
            }
        }
        /// <summary>
        /// Paired with LoadAvataIcon: this swaps the avatar and coin image for the jackpot icon,
        /// and that method swaps them back.
        /// </summary>
        public void LoadJackPostIcon()
        {
            Avatar.SetActive(false);
            imgXu.SetActive(false);
            jackpostIcon.SetActive(true);
        }
        public void LoadAvataIcon()
        {
            Avatar.SetActive(true);
            imgXu.SetActive(true);
            jackpostIcon.SetActive(false);
        }
        public void LoadDoiThuongDialog()
        {
            doiThuongDialog.SetActive(true);
        }
        public void LoadVongQuayDialog()
        {
            vongQuayDialog.SetActive(true);
        }

        /// <summary>
        /// Endless pulse: over 1.5 seconds the scale grows and the alpha falls, then both reset and
        /// the cycle repeats. At t = 0.5 the scale is 1.25 and the alpha 0.5; Lerp clamps t at 1,
        /// so from 1 to 1.5 seconds the light holds at scale 1.5 and alpha 0.
        /// </summary>
        public IEnumerator LightAnim()
        {
            MenuLight.SetActive(true);
            Color c0 = new Color(1, 1, 1, 1);
            MenuLight.transform.localScale = new Vector3(1, 1, 1);
            MenuLight.GetComponent<Image>().color = c0;
            while (true)
            {
                float t = 0;
                while (t < 1.5f)
                {
                    Vector3 newScale = new Vector3(Mathf.Lerp(1f, 1.5f, t), Mathf.Lerp(1f, 1.5f, t), 1);
                    Color newColor = new Color(1, 1, 1, Mathf.Lerp(1f, 0f, t));
                    MenuLight.transform.localScale = newScale;
                    MenuLight.GetComponent<Image>().color = newColor;
                    yield return null;
                    t += Time.deltaTime;
                }

                MenuLight.transform.localScale = new Vector3(1f, 1f, 1);
                MenuLight.GetComponent<Image>().color = c0;
            }
        }

        /// <summary>
        /// Last value passed to SetTextHu, used as the start of the next count-up; it starts at 0,
        /// so the first call animates from zero.
        /// </summary>
        double jar = 0;
        public void SetTextHu(double cash ){
            
         
           // jar is updated immediately, so a call made mid-animation starts from the previous
           // target, not from the figure currently shown.
           StartCoroutine (Commons.CurrencyChange (HuText, jar, cash, 0.5f, true));
            jar = cash;
            
        }
        public void ShowPlayerCash()
        {
            // Cash is shown only outside play-now mode; the RUB balance is cast to long, so any
            // fractional part is dropped.
            BasePlayer local = Avatar.GetComponentInChildren<BasePlayer>();
            if (PlayerPrefs.GetInt("PlayNow")!= 1)
            {
                local.txtCash.gameObject.SetActive(true);
                local.UserCash = (long)StaticData.baseUser.balances.RUB;
            }
        }
        public void btnTopUser_Onclick()
        {
            topUserPopup.SetActive(true);
        }
    }
}
