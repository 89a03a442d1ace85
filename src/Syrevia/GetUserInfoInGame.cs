/*
 * Shows a popup with another player's profile, fetched over the SmartFox connection. Show stores
 * the target in static fields and, only when the name differs from the last one, clears the view
 * and sends GET_USER_INFO while a 10-second watchdog runs. ResponseReceived routes successful
 * replies to LoadInfo, which stops the watchdog and fills the view, or to KickSuccess.
 * Kick_OnClick asks for confirmation, and KickConfirm then sends KICK_USER for the shown player to
 * the last joined room.
 */
using System.Collections;
using System.Collections.Generic;
using TELRINIA.Entities;
using TELRINIA.UI.Prefaps;
using TELRINIA.Utility;
using Scripts.Network;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI;

namespace Syrevia
{
    public class GetUserInfoInGame : MonoBehaviour
    {
        public GameObject PanelHolder;
        public Image imgAvatarInfo;
        public GameObject StarHolder;
        public Text txtVipName;
        public Text txtUserID;
        public Text txtDisplayName;
        public Text txtLevel;
        public Text txtSex;
        public Text txtUserCash;
        public Text txtUserCashS;
        public Text txtScore;
        public Text lblLevel;
        public Button btnKickUser;

        /// <summary>
        /// Stays null when ConnectionManager is not initialized at Start, and in that case no
        /// response listener is added.
        /// </summary>
        private SmartFox sfs;
        /// <summary>
        /// Static, so the last viewed name outlives this instance; Show compares against it to skip
        /// a repeat request.
        /// </summary>
        private static string _userName = string.Empty;
        private static string _userID = string.Empty;
        private static string _userDisplayName = string.Empty;

        /// <summary>
        /// Static and write-only from outside; it is sent as gameName with every GET_USER_INFO.
        /// </summary>
        private static string _gameName = string.Empty;
        public string GameName
        {
            set
            {
                _gameName = value;
            }
        }

        void Awake()
        {
            // Keeps the app running when it loses focus.
            Application.runInBackground = true;
        }

        void Start()
        {
            if (ConnectionManager.IsInitialized) sfs = ConnectionManager.Connection;
            else return;

            sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, ResponseReceived);

            // Clearing the static name makes the next Show fetch again, even for the player shown
            // before.
            _userName = string.Empty;
            Clear();
        }

        void OnDestroy()
        {
            // The connection outlives this popup, so its handler is removed with it.
            if (sfs != null) sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
        }

        private void ResponseReceived(BaseEvent evt)
        {
            // Any extension response ends the waiting indicator, whatever its command.
            Waiting.Stop();

            string cmd = (string)evt.Params["cmd"];
            SFSObject pars = (SFSObject)evt.Params["params"];

            bool status = pars.GetBool("status");
            // Replies with status false are dropped, so a failed GET_USER_INFO leaves the watchdog
            // to fire after 10 seconds.
            if (!status)
            {
                return;
            }
            switch (cmd)
            {
                case "GET_USER_INFO":
                    LoadInfo(pars);
                    break;
                case "KICK_USER":
                    KickSuccess(pars);
                    break;
            }
        }

        public void Close_OnClick()
        {
            StartCoroutine(Hide());
        }

        public void Kick_OnClick()
        {
            // The popup hides at once; KickConfirm runs only if the confirm button is pressed.
            ModalDialogInstance.Init().Show("THÔNG BÁO", "Bạn chắc chắn muốn sút người này?", "HỦY BỎ", null, "ĐỒNG Ý", KickConfirm);
            StartCoroutine(Hide());
        }

        public void Show(string userName, bool isOwner = false,string userID = "")
        {
            if (_userName != userName)
            {
                _userName = userName;
                _userID = userID;
                Clear();
                GetInfo();
            }

            PanelHolder.SetActive(true);

            // For your own profile there is no kick button and the panel height is 200; for other
            // players the height is 220 with the button shown to an owner, 200 without it, and it
            // stays 220 when btnKickUser is null.
            if (userName == sfs.MySelf.Name)
            {
                btnKickUser.gameObject.SetActive(false);
                PanelHolder.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(350, 200);
            }
            else
            {
                float hMax = 220;
                if (btnKickUser != null)
                {
                    if (isOwner)
                    {
                        btnKickUser.gameObject.SetActive(true);
                    }
                    else
                    {
                        btnKickUser.gameObject.SetActive(false);
                        hMax = 200;
                    }
                }
                PanelHolder.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(350, hMax);
            }

            var _panelContent = PanelHolder.transform.GetChild(0).gameObject;
            // Content starts at scale zero, then Commons.MoveObjectToPos is started toward
            // Vector3.one over 0.3 seconds.
            _panelContent.transform.localScale = Vector3.zero;

            // Moves this popup last among its siblings so the UI draws it on top.
            transform.SetAsLastSibling();

            StartCoroutine(Commons.MoveObjectToPos(_panelContent.gameObject, _panelContent.transform.position, Vector3.one, 0.3f));
        }

        public IEnumerator Hide()
        {
            GameObject _panelContent = PanelHolder.transform.GetChild(0).gameObject;
            _panelContent.transform.localScale = Vector3.one;

            StartCoroutine(Commons.MoveObjectToPos(_panelContent.gameObject, _panelContent.transform.position, Vector3.zero, 0.3f));

            // Waits 0.4 seconds, longer than the 0.3-second animation, before turning the panel
            // off.
            yield return new WaitForSeconds(0.4f);

            PanelHolder.SetActive(false);
        }

        private void KickConfirm()
        {
            Waiting.Start();
            StartCoroutine(Hide());

            ISFSObject pars = SFSObject.NewInstance();
            pars.PutUtfString("userName", _userName);
            sfs.Send(new ExtensionRequest("KICK_USER", pars, sfs.LastJoinedRoom));
        }

        private void KickSuccess(ISFSObject pars)
        {
            string message = pars.GetUtfString("message");
            if (!string.IsNullOrEmpty(message))
            {
                ModalDialogInstance.Init().Show(message);
            }
        }

        private void Clear()
        {
            // Needs StarHolder to have at least five children, each with a child Image, whose fill
            // is reset to zero.
            imgAvatarInfo.sprite = new Sprite();

            for (int i = 0; i < 5; i++)
            {
                StarHolder.transform.GetChild(i).GetChild(0).GetComponent<Image>().fillAmount = 0;
            }

            txtVipName.text = string.Empty;
            txtUserID.text = string.Empty;
            txtDisplayName.text = string.Empty;
            txtLevel.text = string.Empty;
            txtSex.text = string.Empty;
            txtUserCash.text = string.Empty;
            txtUserCashS.text = string.Empty;
            txtScore.text = string.Empty;
        }

        private static int getCount = 0;
        private static Coroutine cGetInfo;

        private void GetInfo()
        {
            Waiting.Start();
            getCount = 1;
            // Stops any earlier watchdog so only one 10-second timer runs.
            if (cGetInfo != null)
                StopCoroutine(cGetInfo);
            cGetInfo = StartCoroutine(getInfo());
        }

        private IEnumerator getInfo()
        {
            ISFSObject pars = SFSObject.NewInstance();
            pars.PutUtfString("userName", _userName);
            pars.PutUtfString("userID", _userID);
            pars.PutUtfString("gameName", _gameName);
            Debug.Log(pars);
            sfs.Send(new ExtensionRequest("GET_USER_INFO", pars));
            getCount++;

            // Watchdog: unless LoadInfo stops this coroutine first, it ends the waiting indicator,
            // hides the popup and shows a busy message.
            yield return new WaitForSeconds(10);
            Waiting.Stop();
            Close_OnClick();
            ModalDialogInstance.Init().Show("Server đang bận");
        }

        public void LoadInfo(ISFSObject pars)
        {
            var data = pars.GetUtfString(Params.JSON_DATA);

            var baseUserInfo = JsonUtility.FromJson<BaseUserInfo>(data);

            // Returning here also leaves the watchdog running.
            if (baseUserInfo == null)
            {
                ModalDialogInstance.Init().Show("Đã có lỗi xảy ra, không thể xem được thông tin người chơi!");
                return;
            }
            getCount = 0;
            if (cGetInfo != null)
                StopCoroutine(cGetInfo);
            StartCoroutine(Util.LoadAvatar(imgAvatarInfo, baseUserInfo.avatarUri));

            txtDisplayName.text = baseUserInfo.displayName;

            txtUserID.text = string.Format("ID : {0}", _userID);
            txtVipName.text = string.Format("{0}", baseUserInfo.vipId);


            int sex = baseUserInfo.sex;
            // Only 2 selects "Nữ"; any other value, 0 included, shows "Nam".
            if (sex == 2)
                txtSex.text = "Nữ";
            else
                txtSex.text = "Nam";

            // N0 adds group separators and drops decimals using the current culture; for example,
            // 1234567 shows as "1,234,567" under en-US.
            txtUserCash.text = baseUserInfo.balances.RUB.ToString("N0");

            _userDisplayName = baseUserInfo.displayName;
        }

        /// <summary>
        /// Sets the static name without a request, so a later Show with the same name skips
        /// GET_USER_INFO.
        /// </summary>
        public static void SetUserName(string username)
        {
            _userName = username;
        }
    }
}
