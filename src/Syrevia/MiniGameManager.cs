/*
 * Controls a draggable mini-game menu kept on a persistent canvas, which the static Instance loads
 * from Resources on first use. The canvas survives scene loads. Show and Hide toggle it, and Show
 * only acts when UserData allows mini games. Menu clicks open or close the detail menu through one
 * coroutine at a time, and a drag clamps the button inside the screen. Other handlers open
 * dialogs, start the three-card, poker or tai xiu panels by calling their ShowPopup, or change
 * scene on logout.
 */
using UnityEngine;
using UnityEngine.UI;
using TELRINIA.UI.Game;
using Syrevia.ChatPopup;
using TELRINIA.UI.Scenes;
using TELRINIA.Utility;

namespace Syrevia{
	public class MiniGameManager : MonoBehaviour {
        private static bool create = false;
		public GameObject PopupPanel;
		public GameObject playerInfoDialog;
		public GameObject settingDialog;
		public GameObject Avatar;
		public GameObject GiftDialog;
        public GameObject RankingDialog;
		public GameObject napTienDialog;
		public GameObject doiThuongDialog;
		public GameObject mailBox;
		public Image myAvatar;
		public Image IconAvatar;
		public GameObject SendMess;
		public GameObject friend;
        public GameObject EventDialog;
        public GameObject MenuDetail;
        
        public ChatPopupManager chatPopup;

        public GameObject objPokerMini;

        public GameObject objRoullete;
        
        public GameObject obj3CayMini;

        public GameObject TaixiuMini;

        private Coroutine cMenuAntimation;
        private bool isShowMenu;
        private bool isDrag;
        private float leftBorder, rightBorder, topBorder, botBorder;



        private static MiniGameManager m_Instance;
        /// <summary>
        /// Lazily builds the canvas from its prefab and takes the MiniGameManager on the canvas's
        /// first child. DontDestroyOnLoad is called on that child's parent, so the menu persists
        /// across scenes.
        /// </summary>
        private static MiniGameManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    Canvas miniGameCanvas = Instantiate(Resources.Load<Canvas>("Prefaps/MiniGame/GameMiniCanvas"));
                    miniGameCanvas.name = "GameMiniCanvas";

                    m_Instance = miniGameCanvas.transform.GetChild(0).GetComponent<MiniGameManager>();
                    m_Instance.isShowMenu = false;
                    m_Instance.isDrag = false;
                    DontDestroyOnLoad(m_Instance.transform.parent);
                }
                return m_Instance;
            }
        }
        void Start()
        {
            if (!UserData.IsGameMiniEnable())
            {
                Instance.gameObject.SetActive(false);
            }

            RectTransform rt = (RectTransform)transform;
            // Borders sit half the rect's size in from each screen edge, so clamping the centre
            // keeps the whole button visible; a 100-wide rect on a 1920 screen allows x from 50 to
            // 1870.
            leftBorder = rt.rect.width / 2;
            rightBorder = Screen.width - rt.rect.width / 2;

            topBorder = Screen.height - rt.rect.height / 2;
            botBorder = rt.rect.height /2;

            Debug.Log(leftBorder);
            Debug.Log(rightBorder);
            Debug.Log(topBorder);
            Debug.Log(botBorder);
        }
        public static void Show()
        {
            if (UserData.IsGameMiniEnable())
            {
                Instance.gameObject.SetActive(true);
            }
        }
        public static void Hide()
        {
            Instance.chatPopup.Hide();
            
            Instance.gameObject.SetActive(false);
        }

        #region Events
        public void Menu_OnClick()
        {
            // A drag ends with a click event; clearing isDrag here swallows that one click so
            // dragging does not also toggle the menu.
            if (Instance.isDrag)
            {
                Instance.isDrag = false;
                return;
            }

            if (Instance.isShowMenu)
            {
                Instance._hideMenu();
            } else
            {
                Instance._showMenu();
            }
        }
        public void Menu_OnBeginDrag()
        {
            Instance.isDrag = true;
        }
        public void Menu_OnDrag()
        {
            float mPosX = Input.mousePosition.x;
            if (mPosX < this.leftBorder)
            {
                mPosX = this.leftBorder;
            }
            if (mPosX > this.rightBorder)
            {
                mPosX = this.rightBorder;
            }

            float mPosY = Input.mousePosition.y;
            if (mPosY < this.botBorder)
            {
                mPosY = this.botBorder;
            }
            if (mPosY > this.topBorder)
            {
                mPosY = this.topBorder;
            }

            this.transform.position = new Vector2(mPosX, mPosY);
        }

		public void TaiXiu_OnClick(){
        }
        public void TheCao_OnClick()
        {
            // Activates the three-card panel before searching for its manager, so FindObjectOfType
            // can find it; ShowPopup then subscribes and requests state.
            obj3CayMini.SetActive(value: true);
            Mini3CayCardManager handleMiniBacay = FindObjectOfType<Mini3CayCardManager>();
            handleMiniBacay.ShowPopup();
            _hideMenu();
        }
        public void Chat_OnClick(){
            objPokerMini.SetActive(true);
            MiniPokerCardManager handleminipoker = FindObjectOfType<MiniPokerCardManager>();
            handleminipoker.ShowPopup();
            _hideMenu();
        }
        #endregion
        #region Menu animation
        private void _showMenu()
        {
            // Stops any running menu animation first, so open and close moves never run at once.
            if(cMenuAntimation != null)
            {
                StopCoroutine(cMenuAntimation);
            }

            this.isShowMenu = true;
            cMenuAntimation = StartCoroutine(Commons.MoveObjectToLocalPos(
                MenuDetail.gameObject,
                MenuDetail.gameObject.transform.localPosition,
                Vector3.zero,
                Vector3.one,
                0.3f, true, false));
        }
        private void _hideMenu()
        {
            if (cMenuAntimation != null)
            {
                StopCoroutine(cMenuAntimation);
            }
            this.isShowMenu = false;
            // Uses the same 0.3-second Commons.MoveObjectToLocalPos call as _showMenu, targeting
            // Vector3.forward * 320 and Vector3.zero.
            cMenuAntimation = StartCoroutine(Commons.MoveObjectToLocalPos(
                MenuDetail.gameObject,
                MenuDetail.gameObject.transform.localPosition,
                Vector3.forward * 320,
                Vector3.zero,
                0.3f, true, false));
        }
        #endregion

        public void taiXiuOnClick()
        {
            TaixiuMini.SetActive(true);
            MiniTaiXiuController TaiXiu = FindObjectOfType<MiniTaiXiuController>();
            TaiXiu.ShowPopup();
        }

        public void BtnDoiThuong()
        {
            doiThuongDialog.SetActive(true);
        }
        public void profile_Click(){
			playerInfoDialog.SetActive (true);
			myAvatar.sprite = IconAvatar.sprite;
		}
        public void ranking_Click()
        {
            RankingDialog.SetActive(true);
        }
        public void setting_Click(){			
			// Needs an object tagged SettingControl with a SettingDialog; its first child is
			// activated after Show.
			SettingDialog settingControl = GameObject.FindGameObjectWithTag ("SettingControl").GetComponent<SettingDialog> ();
			settingControl.Show ();
			GameObject settingControlImage = settingControl.transform.GetChild (0).gameObject;
			settingControlImage.SetActive (true);
		}

		public void NapTien_Click(){
			napTienDialog.SetActive (true);
		}
		public void btnGiftClick(){
			GiftDialog.SetActive (true);
		}
		public void btnMailBox(){
			mailBox.SetActive (true);
		}
		public void btnCSKH(){
			SendMess.SetActive (true);
		}
		public void fanpageOnClick(){
			Application.OpenURL ("https://www.facebook.com/");
		}
        public void btnEventOnClick()
        {
            EventDialog.SetActive(true);
            StartCoroutine(EventDialog.GetComponent<EventDilog>().addEvents());
        }
        public void LoadEventDetail(string Id)
        {
            Debug.Log("Id");
            EventDialog.SetActive(true);
            EventDialog.GetComponent<EventDilog>().LoadEventById(Id);
        }

        public void LogoutClick()
        {
            GamesController gamesController = FindObjectOfType<GamesController>();
            // From SlotLobby it loads Games, from Games it hands logout to GamesController, and
            // any other scene loads SlotLobby.
            switch (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)
            {                
                case "SlotLobby":
                    AutoFade.LoadLevel("Games");
                    break;
                case "Games":
                    gamesController.LogoutClick();
                    break;
                default:
                    AutoFade.LoadLevel("SlotLobby");
                    break;
            }
        }
    }
}  
