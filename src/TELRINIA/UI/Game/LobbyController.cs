/*
 * Runs a lobby scene on top of a SmartFox client, which is reused from ConnectionManager when one
 * exists and created otherwise. CreateConnection registers the event handlers, then either
 * connects and logs in or, on a live connection, asks for game info and joins the lobby room.
 * OnResponse dispatches extension replies by command name: GET_GAME_INFO builds the group tabs,
 * picking a tab lays out template tables, and the group subscription then brings in live rooms.
 * Room add, remove and variable events keep the shared tables list and the PanelTableList children
 * in step, each child named by its table id. FixedUpdate must keep calling ProcessEvents for any
 * of these handlers to run.
 */
namespace TELRINIA.UI.Game
{
	using Syrevia;
	using TELRINIA.Entities;
	using TELRINIA.UI.Prefaps;
	using TELRINIA.Utility;
	using Scripts.Network;
	using Sfs2X;
	using Sfs2X.Core;
	using Sfs2X.Entities;
	using Sfs2X.Entities.Data;
	using Sfs2X.Entities.Invitation;
	using Sfs2X.Entities.Variables;
	using Sfs2X.Requests;
	using Sfs2X.Util;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Scene-bound lobby controller; besides its own fields it reads and writes StaticData and
	/// ConnectionManager statics, which carry the user, the selected group and the connection from
	/// scene to scene.
	/// </summary>
	public class LobbyController : MonoBehaviour
	{
		/// <summary>
		/// Assigned in Start, not Awake, so during Awake (which already starts connecting) it still
		/// holds whatever the static held before this scene.
		/// </summary>
		public static LobbyController instance;

		public RectTransform PanelTableList;
		public GameObject TabSelectRoom, playerInfoDialog;
		public GameObject  Avatar;

		public  Text        txtSelectedGame;
        public Transform    btnSort;
      

        /// <summary>
        /// Shared by every handler and request below; BackClick and BackToLogin set it to null,
        /// after which FixedUpdate stops pumping events, while most other methods use it without a
        /// null check.
        /// </summary>
        private SmartFox sfs;
		/// <summary>
		/// Counts the web re-sign-in attempts made in OnLoginError; nothing in this class resets
		/// it, so at most one retry happens per controller.
		/// </summary>
		private int retryLoginCount;

        /// <summary>
        /// Group currently subscribed; LoadTableTemplate changes it, PlayGame unsubscribes it, and
        /// the room event handlers drop events from any other group by comparing against it.
        /// </summary>
        private string selectedGroup;
        private RoomConfigList roomConfigs;
        /// <summary>
        /// tableTemplates keeps one id-0 record per configured table setting, used to recreate a
        /// template row when a stake fills up; tables mirrors the rows shown, placeholders first
        /// with negative ids, then live rooms under server ids. LoadTableTemplate replaces both
        /// lists.
        /// </summary>
        private List<Table> tableTemplates, tables;

        public Image myAvatar, IconAvatar;
        public GameObject sendMess;
        public GameObject GiftDialog;
        public GameObject napTien;
        public GameObject itemSoTienCuoc;
        public GameObject itemSoLuongNguoi;
        public GameObject itemChon;
        public Transform panelMoneyCash;
        public Transform panelNunberPeople;
        public Transform panelCheckBox;
        public GameObject containerCheckbox;
        public GameObject taobanPannel;
        public InputField passRoom;
        public GameObject btnLobby_hide;
        /// <summary>
        /// Its parity decides what BackClick does: even leaves the scene, odd closes the top-up
        /// panel. btnNaptien makes it odd and the closing branch makes it even again, so 0, open
        /// panel gives 1, Back gives 2, and the next Back leaves.
        /// </summary>
        int cout = 0;


        /// <summary>
        /// Option names and keys from the last CREATE_TABLE_PREPARE reply that carried a non-empty
        /// key list; replies without keys leave the previous values.
        /// </summary>
        public string[] roomParaName;
        public string[] roomParaKey;
        /// <summary>
        /// Parallel arrays that TaoBan sends as extkey and extval; each prepare reply resizes
        /// arrExtVal to arrExtKey's length with every entry false.
        /// </summary>
        public string[] arrExtKey;
        public bool[] arrExtVal;
        /// <summary>
        /// defaultMucCuoc takes the first stake of each prepare reply; defaultSoNguoi takes
        /// roomMaxUser only while it is still 0, so the first reply's maximum persists. A
        /// successful CREATE_TABLE stores both in PlayerPrefs.
        /// </summary>
        double defaultMucCuoc;
        int defaultSoNguoi;
      

        void Awake()
        {
            if (ConnectionManager.IsInitialized)
            {
                sfs = ConnectionManager.Connection;
                // A reused client still carries the previous scene's handlers; clearing them first
                // keeps those handlers from receiving this scene's events.
                sfs.RemoveAllEventListeners();
                ConnectionManager.AddListenerHandleGlobalMessage();
            }
            else
            {
                // A fresh client starts unconnected, so CreateConnection takes its
                // connect-and-login path.
                sfs = new SmartFox();
            }
            CreateConnection();
        }

        void Start()
		{
            HUDCanvas.Instance.btnThoat.SetActive(true);
            instance = this;
            MiniGameManager.Show();
        }
        void FixedUpdate()
        {
            // ProcessEvents dispatches the client's queued events, so handlers run here at the
            // fixed timestep; a null client after leaving is skipped.
            if (sfs != null)
            {
                sfs.ProcessEvents();
            }
        }
        /// <summary>
        /// Shared sort direction for SortClick's in-place reorder and LoadTableSFS's initial
        /// ordering; false means ascending by cash.
        /// </summary>
        private bool sortDesc;

        /*
         * Button click
         */
        public void BackClick()
		{
            // Even count: tear down and load the Games scene. Odd count: the top-up panel is open
            // and this press only closes it.
            if (cout%2==0)
            {
               
                if (sfs != null)
                {
                    // Listeners go before Disconnect so the deliberate disconnect does not reach
                    // OnConnectionLost and its dialog; clearing ConnectionManager.Connection makes
                    // the next lobby Awake build a new client.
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
            else
            {
                // Reverses btnNaptien: lobby button back on, panel off, and cout returns to even
                // so the next Back leaves the scene.
                btnLobby_hide.SetActive(true);
                napTien.SetActive(false);
                cout++;

            }
           
        }

        public void SortClick()
        {
            List < UserVariable > lstUserVal = new List<UserVariable> ();
            // Before sorting, the current RUB balance is pushed as both UserCash and UserCash_S
            // user variables; PLAYER_CHANGE_CASH falls back to UserCash when a reply carries no
            // amount.
            lstUserVal.Add(new SFSUserVariable("UserCash", StaticData.baseUser.balances.RUB));
            lstUserVal.Add(new SFSUserVariable("UserCash_S", StaticData.baseUser.balances.RUB));
            sfs.Send(new SetUserVariablesRequest(lstUserVal));


            // Flipping the flag first means the arrow colours and the reorder below both show the
            // new direction, even when the early returns skip the reorder.
            sortDesc = !sortDesc;
            Color activeColor = new Color(1f, 1f, 1f, 1f);
            Color deactiveColor = new Color(0f, 0f, 0f, 0.5f);
            Image imgAsc = btnSort.Find("asc").GetComponent<Image>();
            Image imgDesc = btnSort.Find("desc").GetComponent<Image>();
            if (sortDesc)
            {
                imgAsc.color = deactiveColor;;
                imgDesc.color = activeColor;
            }
            else
            {
                imgAsc.color = activeColor;
                imgDesc.color = deactiveColor;;
            }
            if (tables == null)
            {
                return;
            }
            int cnt = tables.Count;
            if (cnt < 2)
            {
                return;
            }

            // Counts the leading template rows so the sort leaves them in front; the bound cnt - 1
            // stops the count one short of the end. [T, T, R, R] gives 2; three templates give 2
            // as well, and the sort loop then does nothing.
            int startIdx = 0;
            for (int i = 0; i < cnt - 1; i++)
            {
                if (tables[i].template)
                {
                    startIdx++;
                }
                else
                {
                    break;
                }
            }
            // Selection-style swap sort: each later entry that ranks ahead of position i is
            // swapped into it. Ascending cash [300, 100, 200]: i=0 swaps with 100 giving [100,
            // 300, 200]; i=1 swaps 300 and 200 giving [100, 200, 300].
            for (int i = startIdx; i < cnt - 1; i++)
            {
                for (int j = i + 1; j < cnt; j++)
                {
                    bool canSwap = false;
                    if (sortDesc)
                    {
                        if (tables[i].cash < tables[j].cash)
                        {
                            canSwap = true;
                        }
                    }
                    else
                    {
                        if (tables[i].cash > tables[j].cash)
                        {
                            canSwap = true;
                        }
                    }

                    if (canSwap)
                    {
                        // Rows are found by name, which is the table id as text; when either row
                        // is missing the swap is skipped in both the hierarchy and the list, so
                        // the two orders stay matched.
                        Transform tfMin = PanelTableList.Find(tables[i].id.ToString());
                        Transform tfMax = PanelTableList.Find(tables[j].id.ToString());
                        if (tfMin == null || tfMax == null)
                        {
                            continue;
                        }

                        // Two moves make a true swap because each SetSiblingIndex removes and
                        // reinserts: children A, B, C, D swapping A(0) and D(3) give B, C, D, A,
                        // then D to 0 gives D, B, C, A.
                        int idxMin = tfMin.GetSiblingIndex();
                        int idxMax = tfMax.GetSiblingIndex();
                        tfMin.SetSiblingIndex(idxMax);
                        tfMax.SetSiblingIndex(idxMin);

                        Table T = tables[j];
                        tables[j] = tables[i];
                        tables[i] = T;

                    }

                }
            }
        }


        /// <summary>
        /// Handlers are added before Connect so the CONNECTION result cannot be missed. On an
        /// already-connected client the login step is skipped and the lobby requests go straight
        /// out.
        /// </summary>
        void CreateConnection()
		{
			sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
			sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
			sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
			sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnResponse);
			sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
			sfs.AddEventListener(SFSEvent.INVITATION, OnInvitation);
			sfs.AddEventListener(SFSEvent.ROOM_ADD, OnRoomAdd);
			sfs.AddEventListener(SFSEvent.ROOM_REMOVE, OnRoomRemove);
			sfs.AddEventListener(SFSEvent.ROOM_VARIABLES_UPDATE, OnRoomVariablesUpdate);
			sfs.AddEventListener(SFSEvent.ROOM_GROUP_SUBSCRIBE, OnRoomGroupSubscribe);
			ConnectionManager.AddListenerHandleGlobalMessage();

			if (!sfs.IsConnected)
			{
				// Without a game login code there is nothing to log in with, so the scene is left
				// before any connection attempt.
				if (string.IsNullOrEmpty(StaticData.user.gameLoginCode))
				{
                    BackToLogin ();
					return;
				}
				ModalLoading.Show();
				ConfigData cfg = new ConfigData ();
				if (string.IsNullOrEmpty(StaticData.user.gameHost))
				{
					StaticData.user.gameHost = Config.SFS_DEFAULT_HOST;
				}
				cfg.Host = StaticData.user.gameHost;
				// A null or non-numeric gamePort makes TryParse fail, and the default TCP port is
				// used instead.
				int port = 0;
				if (!int.TryParse(StaticData.user.gamePort, out port))
				{
					port = Config.SFS_DEFAULT_TCP_PORT;
				}
				cfg.Port = port;

				string zone = StaticData.SELECTED_GAME;
				// A positive gameRoomId means rejoining a table, so the connection must go to that
				// table's zone; SendLoginRequest repeats the same choice and the two have to
				// agree.
				if (StaticData.user.gameRoomId > 0)
				{
					zone = StaticData.user.gameZone;
				}
				cfg.Zone = zone;
				// Connect returns at once; success or failure arrives as a CONNECTION event in
				// OnConnection, which logs in, and the loading modal stays up until then.
				sfs.Connect(cfg);
                txtSelectedGame.text = Util.GetGameName(zone);
			}
			else
			{
                // Already logged in: game info and the lobby join are requested together and the
                // loading modal is hidden without waiting for either reply.
                txtSelectedGame.text = Util.GetGameName(sfs.CurrentZone);
                GetGameInfo ();
				JoinLobbyRoom ();
				ModalLoading.Hide();
			}
		}


		/// <summary>
		/// Logs in with the user id as name, an empty password and the game login code in the
		/// params, into the same zone CreateConnection connected to.
		/// </summary>
		void SendLoginRequest()
		{
			ISFSObject pms = SFSObject.NewInstance();
			pms.PutUtfString(Params.LOGIN_CODE, StaticData.user.gameLoginCode);
			string zone = StaticData.SELECTED_GAME;
			if (StaticData.user.gameRoomId > 0)
			{
				zone = StaticData.user.gameZone;
			}
			Debug.Log ("Login to zone: " + zone);
			string loginName = StaticData.user.userId;
			sfs.Send(new LoginRequest(loginName, string.Empty, zone, pms));
		}

		/// <summary>
		/// Same teardown as BackClick's even branch; it also serves as the close callback of the
		/// connection and login error dialogs, so it may run after the client is already gone.
		/// </summary>
		void BackToLogin ()
		{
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

		/// <summary>
		/// The reply reaches OnResponse as GET_GAME_INFO, which decides between rejoining a table,
		/// following an invitation or building the tabs.
		/// </summary>
		void GetGameInfo ()
		{
			ISFSObject data = SFSObject.NewInstance();
			data.PutUtfString ("deviceType", Config.PLATFORM);
			sfs.Send (new ExtensionRequest ("GET_GAME_INFO", data));
		}

		/// <summary>
		/// roomid -1 with islobby true asks the server for the lobby instead of a table; the reply
		/// comes back as USER_JOIN_ROOM or USER_JOIN_ROOM_LOBBY and both end in
		/// JoinRoomLobby_Response.
		/// </summary>
		void JoinLobbyRoom ()
		{
			ISFSObject data = SFSObject.NewInstance();
			data.PutUtfString ("zonename", sfs.CurrentZone);
			data.PutInt ("roomid", -1);
			data.PutBool ("islobby", true);
            data.PutUtfString("currencyCode", TELRINIA.Utility.StaticData.CURRENCY_CODE);
            sfs.Send (new ExtensionRequest ("USER_JOIN_ROOM", data));
		}

		void JoinRoomLobby_Response(ISFSObject pms)
		{
			Debug.Log ("Joined lobby room");
			// A failed join shows the server message. A successful one may still carry a
			// forced-leave notice: action 0 shows the top-up style dialog, action 1 a plain one,
			// and any other value shows nothing.
			if (!pms.GetBool("status"))
			{
				string msg = pms.GetUtfString("message");
				ModalDialogInstance.Instance.Show("THÔNG BÁO", msg, null, null, "ĐÓNG", null);
			}
			else
			{
				if (pms.ContainsKey("UserForceLeave") && pms.ContainsKey("UserForceLeaveReason"))
				{
					string msg = pms.GetUtfString("UserForceLeaveReason");
					int action = pms.GetInt("UserForceLeave");
					if (action == 0)
					{
						if (!StaticData.APP_IN_REVIEW)
						{
							// Inside this branch btnCancel is always set, so the dialog always has
							// the second button, whose callback opens the top-up panel through
							// btnNaptien.
							string btnCancel = null;
							if (!StaticData.APP_IN_REVIEW)
							{
								btnCancel = "Nạp Tiền";
							}
							// An empty server reason is replaced by the client's own default text.
							if (string.IsNullOrEmpty(msg))
							{
								msg = "Bạn không đủ tiền vào bàn.";
							}
							ModalDialogInstance.Instance.Show("THÔNG BÁO", msg, "ĐÓNG", null, btnCancel, delegate
								{
									if (!StaticData.APP_IN_REVIEW)
									{
										Debug.Log ("Nap tien");
									}
                                    btnNaptien();
								});
						}
					}
					else if (action == 1)
					{
						ModalDialogInstance.Instance.Show("THÔNG BÁO", msg, null, null, "ĐÓNG", null);
					}
				}
			}
		}

		void UserJoinRoom_Response(ISFSObject pms)
		{
			// Lobby joins go to JoinRoomLobby_Response; every other successful join, random or
			// not, ends in PlayGame. Failures are split by password prompt, random-play error,
			// statusCode 1 (top-up dialog) and everything else.
			if (pms.GetBool("status"))
			{
				if (pms.GetBool("islobby"))
				{
					JoinRoomLobby_Response (pms);
				}
				else if (pms.ContainsKey("isplayrandom") && pms.GetBool("isplayrandom"))
				{
					PlayGame();
				}
				else
				{
                    PlayGame();
				}
			}
			else
			{
				if (pms.ContainsKey("passwordrequire") && pms.GetBool("passwordrequire"))
				{
					// The prompt keeps the room id from this reply and retries through
					// Util.JoinRoom with the typed password; the retry's reply comes back here as
					// USER_JOIN_ROOM.
					int roomIDSelected = pms.GetInt("roomID");
					ModalInputRoomPasswordInstance.Init().Show(null, null, "HỦY BỎ", null, "ĐỒNG Ý", delegate(string pwd) {
						Util.JoinRoom(roomIDSelected, pwd);
					});
				}
				else if (pms.ContainsKey("isplayrandom"))
				{
					string msg = pms.GetUtfString("message");
					ModalDialogInstance.Instance.Show("THÔNG BÁO", msg, null, null, "ĐÓNG", null);
				}
				else
				{
					string msg = pms.GetUtfString("message");
					int statusCode = pms.GetInt("statusCode");
					if (statusCode == 1)
					{
						string btnCancel = null;
						if (!StaticData.APP_IN_REVIEW)
						{
							btnCancel = "Nạp Tiền";
						}
						ModalDialogInstance.Instance.Show("THÔNG BÁO", msg, "ĐÓNG", null, btnCancel, delegate
							{
								if (!StaticData.APP_IN_REVIEW)
								{
									Debug.Log ("Nap tien");
								}
								btnNaptien();
							});
					}
					else
					{
						Debug.Log ("join room error: " + StaticData.user.gameRoomId);
						if (StaticData.user.gameRoomId > 0)
						{
							// Clearing the pending table id sends later logins and GET_GAME_INFO
							// replies down the lobby path instead of rejoining the same room.
							StaticData.user.gameRoomId = 0;
						}
						if (pms.ContainsKey("isReloadRoom"))
						{
							// Because the group is unchanged, LoadTableTemplate sends no subscribe
							// request and only rebuilds the template rows from the stored config.
							LoadTableTemplate (selectedGroup);
						}
						ModalDialogInstance.Instance.Show("THÔNG BÁO", msg, null, null, "ĐÓNG", null);
					}
				}
			}
		}

		void PlayGame ()
		{
			// Leaving the lobby for a table: the room group is unsubscribed, this controller's
			// listeners are removed so it stops reacting, and the client is kept in
			// ConnectionManager for the next scene.
			if (!string.IsNullOrEmpty(selectedGroup))
			{
                sfs.Send (new UnsubscribeRoomGroupRequest (selectedGroup));
			}
			sfs.RemoveAllEventListeners();
			ConnectionManager.Connection = sfs;
		}

        private void BindGameInfo()
        {
            List<TabItemInfo> tabs = new List<TabItemInfo>();
            // One tab per room config with the group as tab id; configs that share a group but
            // differ in currency each make a tab, and LoadTableTemplate later picks the one whose
            // currency matches.
            foreach (RoomConfig rcfg in roomConfigs.rooms)
            {
                TabItemInfo tbinfo = new TabItemInfo();
                tbinfo.TabID = rcfg.group;
                tbinfo.Text = rcfg.name;
                tbinfo.Selected = rcfg.selected;
                tabs.Add(tbinfo);
            }
            TabHeader tabHeader = TabSelectRoom.GetComponent<TabHeader>();
            // The tab callback is set before BuildTab, so any selection made while the tabs are
            // built already reaches LoadTableTemplate.
            tabHeader.OnTabSelect = delegate(string groupId) {
                LoadTableTemplate(groupId);
            };
            // Reselects the group saved by LoadTableTemplate, so returning to the lobby reopens
            // the last tab.
            if (!string.IsNullOrEmpty(StaticData.SELECTED_GROUP))
            {
                tabHeader.SelectedTabID = StaticData.SELECTED_GROUP;
            }
            tabHeader.BuildTab(tabs);
            
        }

        private void LoadTableTemplate(string groupId)
        {
            // An empty group id re-requests game info and stops. A new group swaps subscriptions
            // and is saved in both StaticData and the field; reselecting the current group sends
            // nothing and only rebuilds the rows.
            if (!string.IsNullOrEmpty(groupId))
            {
                if (!groupId.Equals(selectedGroup))
                {
                    if (!string.IsNullOrEmpty(selectedGroup))
                    {
                        sfs.Send(new UnsubscribeRoomGroupRequest(selectedGroup));
                    }
                    sfs.Send(new SubscribeRoomGroupRequest(groupId));
                    StaticData.SELECTED_GROUP = groupId;
                    selectedGroup = groupId;
                }
            }
            else
            {
                GetGameInfo();
                return;
            }
            
            // Without loaded configs no rows can be built, so game info is requested again; its
            // reply rebuilds the tabs.
            if (roomConfigs.rooms == null || roomConfigs.rooms.Length == 0)
            {
                GetGameInfo();
                return;
            }
            tables = new List<Table> ();
            tableTemplates = new List<Table> ();
            RoomConfig rcfgSelected = null;
            // The first config matching both the group and the current currency wins; with no
            // match both lists stay empty and the panel is simply cleared.
            foreach (RoomConfig rcfg in roomConfigs.rooms)
            {
                if (rcfg.group.Equals(selectedGroup) && StaticData.CURRENCY_CODE.Equals(rcfg.currency_code))
                {
                    rcfgSelected = rcfg;
                    break;
                }
            }
            
            if (rcfgSelected != null)
            {
                int templateIdx = 0;
                for (int i = 0; i < rcfgSelected.tables.Length; i++)
                {
                    // One id-0 record per table setting goes to tableTemplates, which UpdateRoom
                    // uses when a stake runs out of free tables.
                    tableTemplates.Add(new Table() {
                        id = 0,
                        cash = rcfgSelected.tables[i].setting.cash,
                        total_users = rcfgSelected.tables[i].setting.total_users,
                        min_cash = rcfgSelected.tables[i].setting.min_cash,
                        template = true
                    });
                    // Marks the config's own setting object; the rows get separate Table copies
                    // built below.
                    rcfgSelected.tables[i].setting.template = true;
                    for (int j = 0; j < rcfgSelected.tables[i].count; j++)
                    {
                        // Each copy is its own Table; templateIdx drops by one for each. With counts
                        // 2 and 1 the ids are -1, -2, then -3.
                        templateIdx = templateIdx - 1;
                        Table s = rcfgSelected.tables[i].setting;
                        tables.Add(new Table() { id = templateIdx, cash = s.cash, min_cash = s.min_cash, count_users = s.count_users, total_users = s.total_users, has_password = s.has_password, template = true });
                    }
                }
            }

            // Destroy only takes effect at the end of the frame, so the old rows remain children
            // until then; every row is then rebuilt from tables.
            for (int i = PanelTableList.childCount - 1; i >= 0; i--)
            {
                Destroy (PanelTableList.GetChild(i).gameObject);
            }
            Debug.Log ("number of table: " + tables.Count);
            for (int i = 0; i < tables.Count; i++)
            {
                AddTable(tables[i], false);
            }
        }

        private void LoadTableSFS(string groupId)
        {
            // Sorts the group's rooms, then adds them until the list reaches MAX_TABLE. Rooms with
            // free seats come before full ones; within each kind they order by cash in the
            // sortDesc direction, and at equal cash the fuller room comes first.
            List<Room> lstRoom = sfs.RoomManager.GetRoomListFromGroup(groupId);
            if (lstRoom.Count > 1)
            {
                lstRoom.Sort(delegate(Room r1, Room r2) {
                    if (r1.IsGame && !r2.IsGame)
                    {
                        return 1;
                    }
                    // Rooms lacking the variables compare as equal. Ascending example: A cash 100
                    // at 2/4, B cash 100 at 3/4, C cash 50 at 4/4 sort as B, A, C, since C is full
                    // and B has more players.
                    if (r1.ContainsVariable("totalUser") && r2.ContainsVariable("totalUser") && r1.ContainsVariable("cash") && r2.ContainsVariable("cash") && r1.ContainsVariable("totalUser") && r2.ContainsVariable("totalUser"))
                    {
                        int u1 = r1.GetVariable("totalUser").GetIntValue();
                        int m1 = r1.MaxUsers;
                        double c1 = r1.GetVariable("cash").GetDoubleValue();

                        int u2 = r2.GetVariable("totalUser").GetIntValue();
                        double c2 = r2.GetVariable("cash").GetDoubleValue();
                        if (u1 == m1 && u2 < r2.MaxUsers)
                        {
                            return 1;
                        }
                        if (u1 < m1 && u2 == r2.MaxUsers)
                        {
                            return -1;
                        }
                        if (u1 == m1 && u2 == r2.MaxUsers)
                        {
                            return !sortDesc ? c1.CompareTo(c2) : c2.CompareTo(c1);
                        }
                        if (c1 == c2)
                        {
                            return u2.CompareTo(u1);
                        }
                        return !sortDesc ? c1.CompareTo(c2) : c2.CompareTo(c1);
                    }
                    return 0;
                });
            }
            // The budget starts at the rows already present and counts every room looked at, even
            // one skipped for missing variables or merged into a template: with 6 rows present,
            // only MAX_TABLE − 6 rooms are looked at.
            int cnt = tables.Count;
            foreach (Room room in lstRoom)
            {
                if (cnt < StaticData.MAX_TABLE)
                {
                    AddRoomSFS(room);
                }
                else
                {
                    break;
                }
                cnt++;
            }



            
        }

        private void AddRoomSFS(Room room)
        {
            // Rooms without all four variables get no row; currencyCode is only required to exist.
            if (!room.ContainsVariable("cash") || !room.ContainsVariable("roomMinCash")
                || !room.ContainsVariable("totalUser") || !room.ContainsVariable("currencyCode")
            )
            {
                return;
            }
            Table tb = new Table();
            tb.id = room.Id;
            tb.has_password = room.IsPasswordProtected;
            tb.cash = room.GetVariable("cash").GetDoubleValue();
            tb.min_cash = room.GetVariable("roomMinCash").GetDoubleValue();
            tb.count_users = room.GetVariable("totalUser").GetIntValue();
            tb.total_users = room.Capacity;
            tb.template = false;
            bool freeTemplate = false;
            // A room with free seats takes over the first template row with the same cash, min
            // cash and capacity: template -2 at cash 100, min 500, 4 seats meeting room 57 with
            // those values and 1 player becomes row "57" showing 1/4. Full or unmatched rooms get
            // a new row at the bottom.
            if (tb.count_users < tb.total_users)
            {
                foreach (Table tmp in tables)
                {
                    if (tmp.template
                        && tmp.cash == tb.cash
                        && tmp.min_cash == tb.min_cash
                        && tmp.total_users == tb.total_users
                    )
                    {
                        // The old id is kept because UpdateRoom finds the row by its old name
                        // before renaming it.
                        int oldId = tmp.id;
                        tmp.id = tb.id;
                        tmp.count_users = tb.count_users;
                        tmp.template = false;
                        freeTemplate = true;
                        UpdateRoom(oldId, tmp);
                        break;
                    }
                }
            }
            if (!freeTemplate)
            {
                AddTable(tb, false);
                // The row is created before the entry is added, and only when no template was
                // reused, so a room never gets two rows.
                tables.Add(tb);
            }


        }

        /// <summary>
        /// Each row's GameObject name is the table id as text, the key for every later Find and
        /// rename.
        /// </summary>
        private void AddTable(Table tb, bool addToTop)
        {
            GameObject tableObject = Instantiate(Resources.Load<GameObject>("Prefaps/Lobby/TableIcon"));
            tableObject.name = tb.id.ToString();
            tableObject.transform.SetParent(this.PanelTableList);
            // SetParent keeps the world transform by default, so the scale is reset to 1
            // afterwards.
            tableObject.transform.localScale = new Vector3(1,1,1);
            if (addToTop)
			{
                // Only UpdateRoom's recreated templates go to the top; every other caller appends
                // at the bottom.
                tableObject.transform.SetSiblingIndex (0);
            }
            TableIcon icon = tableObject.GetComponentInChildren<TableIcon>();
            icon.Setting = tb;
            icon.group = selectedGroup;
        }

        private void RemoveRoomSFS(int roomId)
        {
            // Index of the removed room in tables, -1 when the room has no entry.
            int removedRoomIdx = -1;
            int i;
            for (i = 0; i < tables.Count; i++)
            {
                if (tables[i].id == roomId)
                {
                    removedRoomIdx = i;
                    break;
                }
            }
            int templateCnt = 0;
            int newTemplateId = 0;
            if (removedRoomIdx != -1)
            {
                for (int idx = 0; idx < tables.Count; idx++)
                {
                    // After the loop newTemplateId is min(0, smallest id - 1). Ids 5, -1 and -3
                    // give -4; if every id is positive it stays 0. It is the id a table gets when
                    // it turns back into a template.
                    if (newTemplateId >= tables[idx].id)
                    {
                        newTemplateId = tables[idx].id - 1;
                    }
                    if (removedRoomIdx == idx)
                    {
                        continue;
                    }
                    // Counts the other tables at the removed room's stake that still have a seat
                    // free; template rows count as well.
                    if (tables[idx].cash == tables[removedRoomIdx].cash &&
                        tables[idx].count_users < tables[idx].total_users)
                    {
                        templateCnt++;
                    }
                }
            }
            // A room is dropped outright only while another table of the same stake still has a
            // free seat. Otherwise it turns back into an empty template under a fresh id. Nothing
            // changes when the room is not in the list.
            if (templateCnt > 0)
            {
                tables.RemoveAt(removedRoomIdx);
                for (i = 0; i < PanelTableList.childCount; i++)
                {
                    // The row is found by its id name; Destroy is deferred to the end of the
                    // frame, but the list entry is already gone.
                    if (PanelTableList.GetChild(i).name.Equals(roomId.ToString()))
                    {
                        Destroy(PanelTableList.GetChild(i).gameObject);
                        break;
                    }
                }
            }
            else if (removedRoomIdx >= 0)
            {
                // The same Table object and row are reused: UpdateRoom renames the row from the
                // room id to the new template id and shows 0 players.
                Table tb = tables[removedRoomIdx];
                int oldRoomId = tb.id;
                tb.id = newTemplateId;
                tb.template = true;
                tb.count_users = 0;
                UpdateRoom(oldRoomId, tb);
            }

        }

        private void UpdateRoom(Room room)
        {
            // Updates one row's player count and, once the room is full and no other table at its
            // stake has a free seat, adds a fresh template row at the top so a joinable table
            // stays visible.
            Transform tf = PanelTableList.Find(room.Id.ToString());
            if (tf == null)
            {
                return;
            }
            TableIcon icon = tf.GetComponentInChildren<TableIcon>();
            if (icon == null)
            {
                return;
            }
            // Only called when totalUser changed, so the variable is present here.
            icon.Setting.count_users = room.GetVariable("totalUser").GetIntValue();
            icon.txtNumberOfPlayer.text = string.Format("{0}/{1}", icon.Setting.count_users, icon.Setting.total_users);
            if (icon.Setting.count_users == icon.Setting.total_users)
            {
                Debug.Log ("Phong du nguoi");
                int templateCnt = 0;
                int newTemplateId = 0;
                for (int i = 0; i < tables.Count; i++)
                {
                    // Same id rule as RemoveRoomSFS: ids 57 and -2 give a new template id of -3,
                    // all-positive ids give 0.
                    if (newTemplateId >= tables[i].id)
                    {
                        newTemplateId = tables[i].id - 1;
                    }
                    if (tables[i].id == icon.Setting.id)//room hien tai -> bo qua
                    {
                        continue;
                    }
                    if (tables[i].cash == icon.Setting.cash && tables[i].count_users < tables[i].total_users) //tinh tong so phong van con du cho nguoi vao trong nhung phong cung muc cuoc.
                    {
                        templateCnt++;
                    }
                }
                Debug.Log ("Phong du nguoi, cnt : " + templateCnt);
                if (templateCnt == 0)
                {
                    for (int i = 0; i < tableTemplates.Count; i++)
                    {
                        // The first setting with the same cash and seat count supplies the new
                        // template's stake and minimum; if no setting matches, nothing is added.
                        if (tableTemplates[i].cash == icon.Setting.cash && tableTemplates[i].total_users == icon.Setting.total_users)
                        {
                            Table tb = new Table() {
                                id = newTemplateId,
                                count_users = 0,
                                total_users = tableTemplates[i].total_users,
                                template = true,
                                cash = tableTemplates[i].cash,
                                min_cash = tableTemplates[i].min_cash
                            };
                            tables.Add(tb);
                            AddTable(tb, true);
                            break;
                        }
                    }
                }
            }
        }
        private void UpdateRoom(int oldId, Table tb)
        {
            Debug.Log ("update template room: " + oldId);
            // A missing row changes nothing; a row without a TableIcon is renamed but shows the
            // old data.
            Transform tf = PanelTableList.Find(oldId.ToString());
            if (tf == null)
            {
                return;
            }
            // Renaming comes first so later Finds by the new id hit this row.
            tf.name = tb.id.ToString();
            TableIcon icon = tf.GetComponentInChildren<TableIcon>();
            if (icon == null)
            {
                return;
            }
            icon.Setting.count_users = tb.count_users;
            icon.Setting.id = tb.id;
            icon.Setting.template = tb.template;
            icon.txtNumberOfPlayer.text = string.Format("{0}/{1}", icon.Setting.count_users, icon.Setting.total_users);
        }

        private void StoreStaticUserData (string jsonUserData)
		{
            // The parsed user replaces StaticData.baseUser, the object SortClick and
            // PLAYER_CHANGE_CASH read the balance from, and the avatar shows its name, picture and
            // RUB balance.
            BaseUserInfo userInfo = JsonUtility.FromJson<BaseUserInfo>(jsonUserData);
            StaticData.baseUser = userInfo;
			BasePlayer baseNguoidung = Avatar.GetComponentInChildren<BasePlayer>();
			baseNguoidung.DisplayName = string.Format("{0}", userInfo.displayName, StaticData.user.userId);
            baseNguoidung.UserAvatar = userInfo.avatarUri;
			baseNguoidung.UserCash = userInfo.balances.RUB;
		}

		#region SFS events
		void OnConnection(BaseEvent evt)
		{
			// On success the client is published in ConnectionManager before the login request, so
			// code reaching for the shared connection gets this one; on failure the dialog's close
			// button runs BackToLogin.
			if ((bool)evt.Params ["success"])
			{
				ConnectionManager.Connection = sfs;
				SendLoginRequest ();
			}
			else
			{
				Debug.Log (evt.Params ["errorMessage"]);
				ModalLoading.Hide();
                ModalDialogInstance.Instance.Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, vui lòng thử lại sau.", null, null, "ĐÓNG", BackToLogin);
			}
		}

		void OnConnectionLost(BaseEvent evt)
		{
			// The disconnect reason is matched case-insensitively: "idle" and "kick" get their own
			// messages, anything else the generic one. Closing the dialog sets LAST_SCENE before
			// leaving.
			Debug.Log ("OnConnectionLost:" + evt.Params ["reason"].ToString());
			string msg = "Kết nối tới máy chủ bị gián đoạn, vui lòng thử đăng nhập lại.";
			if (evt.Params ["reason"].ToString().ToLower().Contains("idle"))
			{
				msg = "Kết nối tới máy chủ bị gián đoạn do người chơi không thực hiện thao tác nào trong thời gian dài. Vui lòng đăng nhập lại";
			}
			else if (evt.Params ["reason"].ToString().ToLower().Contains("kick"))
			{
				msg = "Tài khoản của bạn đã đăng nhập vào hệ thống trên thiết bị khác.";
			}
            ModalDialogInstance.Instance.Show("LỖI KẾT NỐI", msg, null, null, "ĐÓNG", delegate {
                StaticData.LAST_SCENE = "Games";
                BackToLogin();
            });
		}

        // Called everytime the client receives an extension response
        void OnResponse(BaseEvent evt)
        {
            string cmd = evt.Params["cmd"] as string;
            ISFSObject param = evt.Params["params"] as SFSObject;
            // Failures with a message are logged; only CREATE_TABLE_PREPARE shows its message
            // here, and other commands report their own errors in the branches below.
            if (!param.GetBool("status"))
            {
                string msg = param.GetUtfString("message");
                if (!string.IsNullOrEmpty(msg))
                {
                    Debug.Log(cmd + ":" + param.GetUtfString("message"));
                    if ("CREATE_TABLE_PREPARE".Equals(cmd))
                    {
                        ModalDialogInstance.Instance.Show(msg);
                    }
                }
            }
            // Every extension reply hides the loading modal, which is what ends the wait OnLogin
            // leaves open when a table is being rejoined.
            ModalLoading.Hide();
            switch (cmd)
            {
                case "GET_GAME_INFO":
                    // A pending table is rejoined with isreconnect; otherwise a pending invitation
                    // is joined in its own zone. Only when neither applies are the configs parsed
                    // and the tabs built.
                    if (StaticData.user.gameRoomId > 0)
                    {
                        Debug.Log("Join vao ban " + sfs.CurrentZone + StaticData.user.gameRoomId);
                        ISFSObject data = SFSObject.NewInstance();
                        data.PutUtfString("zonename", sfs.CurrentZone);
                        data.PutInt("roomid", StaticData.user.gameRoomId);
                        data.PutUtfString("userID", StaticData.user.userId);
                        data.PutUtfString("currencyCode", StaticData.CURRENCY_CODE);
                        data.PutBool("isreconnect", true);
                        ConnectionManager.SendRequest("USER_JOIN_ROOM", data);
                    }
                    else if (StaticData.user.invitagameRoomId > 0)
                    {
                        Debug.Log("join into invite: " + StaticData.user.invitagameRoomId);
                        ISFSObject data = SFSObject.NewInstance();
                        data.PutUtfString("zonename", StaticData.user.invitagameZone);
                        data.PutInt("roomid", StaticData.user.invitagameRoomId);
                        data.PutUtfString("userID", StaticData.user.userId);
                        data.PutUtfString("currencyCode", StaticData.CURRENCY_CODE);
                        ConnectionManager.SendRequest("USER_JOIN_ROOM", data);
                        // The invitation is cleared after sending so a later GET_GAME_INFO reply
                        // does not join it again.
                        StaticData.user.invitagameZone = string.Empty;
                        StaticData.user.invitagameRoomId = -1;
                    }
                    else
                    {
                        roomConfigs = JsonUtility.FromJson<RoomConfigList>(param.GetUtfString(Params.JSON_CONFIG));
                        // User data is optional in the reply; without it the previous
                        // StaticData.baseUser and avatar stay.
                        if (param.ContainsKey (Syrevia.Params.JSON_DATA))
						{
							StoreStaticUserData (param.GetUtfString(Syrevia.Params.JSON_DATA));
						}
                        BindGameInfo();
                    }
                    break;
                case "PLAYER_CHANGE_CASH":
                    // The new balance comes from userCashAffect when present, otherwise from the
                    // player's own UserCash variable; either way the avatar shows it.
                    if (sfs.MySelf != null)
                    {
                        string msg = param.GetUtfString("userMessageAffect");
                        if (!string.IsNullOrEmpty(msg))
                        {
                            ModalDialogInstance.Instance.Show(msg);
                        }
                        if (param.ContainsKey("userCashAffect"))
                        {
                            StaticData.baseUser.balances.RUB = param.GetDouble("userCashAffect");
                           
                        }
                        else
                        {
                            StaticData.baseUser.balances.RUB = sfs.MySelf.GetVariable("UserCash").GetDoubleValue();
                        }
                        BasePlayer baseNguoidung = Avatar.GetComponentInChildren<BasePlayer>();
                        baseNguoidung.UserCash = StaticData.baseUser.balances.RUB;
                      
                    }
                    break;
                case "USER_JOIN_ROOM":
                    UserJoinRoom_Response(param);
                    break;
                case "USER_JOIN_ROOM_LOBBY":
                    JoinRoomLobby_Response(param);
                    break;

                case "CREATE_TABLE_PREPARE":

                    if (param.GetBool("status"))
                    {
                        for (int j = 0; j < param.GetKeys().Length; j++)
                        {
                            Debug.Log(param.GetKeys()[j]);
                        }
                        // A second open lists the stakes, seats and options anew.
                        foreach (Transform panel in new[] { panelMoneyCash, panelNunberPeople, panelCheckBox })
                        {
                            foreach (Transform item in panel)
                            {
                                Destroy(item.gameObject);
                            }
                        }

                        // A reply without extension keys gives none, so TaoBan sends no options.
                        arrExtKey = param.GetUtfStringArray("roomParaExtKey") ?? new string[0];
                        arrExtVal = new bool[arrExtKey.Length];

                        string[] roomParaExtKey = null;
                        string[] roomParaExtName = null;

                        if (param.ContainsKey("roomParaExtKey"))
                        {
                            roomParaExtKey = param.GetUtfStringArray("roomParaExtKey");
                            roomParaExtName = param.GetUtfStringArray("roomParaExtName");
                        }

                        // Names are stored only when keys exist; the names array is read in step
                        // with the keys by index.
                        if (roomParaExtKey != null && roomParaExtKey.Length > 0)
                        {
                            roomParaKey = param.GetUtfStringArray("roomParaExtKey");
                            roomParaName = roomParaExtName = param.GetUtfStringArray("roomParaExtName");
                            for (int j = 0; j < roomParaExtKey.Length; j++)
                            {
                                Debug.Log(roomParaExtKey[j] + "-" + roomParaExtName[j]);
                            }
                        }
                        // Each stake becomes an item in reply order and the first one becomes the
                        // default: stakes [100, 500, 1000] give three items, with defaultMucCuoc
                        // 100 and SetXu on the first item.
                        for (int i = 0; i < param.GetDoubleArray("roomMoneyCash").Length; i++)
                        {
                            Debug.Log("tien cuoc: " + param.GetDoubleArray("roomMoneyCash")[i]);
                            GameObject go_TienCuoc = Instantiate(itemSoTienCuoc, transform.position, Quaternion.identity);
                            go_TienCuoc.GetComponentInChildren<Text>().text = param.GetDoubleArray("roomMoneyCash")[i].ToString();
                            go_TienCuoc.transform.SetParent(panelMoneyCash, false);
                            if (i == 0)
                            {
                                defaultMucCuoc = param.GetDoubleArray("roomMoneyCash")[i];
                                go_TienCuoc.GetComponent<TaoBanController>().SetXu();
                            }
                        }

                        // Seat choices run from 2 to roomMaxUser: a maximum of 4 gives items 2, 3
                        // and 4, and on the first open item 4 gets SetNguoi; a maximum below 2
                        // gives no items.
                        int maxUser = param.GetInt("roomMaxUser");
                        if (defaultSoNguoi == 0) defaultSoNguoi = maxUser;
                        for (int i = 2; i <= maxUser; i++)
                        {
                            GameObject go_SoNguoi = Instantiate(itemSoLuongNguoi, transform.position, Quaternion.identity);
                            go_SoNguoi.GetComponentInChildren<Text>().text = i.ToString();
                            go_SoNguoi.transform.SetParent(panelNunberPeople, false);
                            if (i == defaultSoNguoi)
                            {
                                go_SoNguoi.GetComponent<TaoBanController>().SetNguoi();
                            }
                        }
                        string[] arrExt = param.GetUtfStringArray("roomParaExtKey");

                        // The option panel shows only when the reply lists extension keys; each
                        // option item gets its display name and, through setKeyExt, its key.
                        if (arrExt == null || arrExt.Length == 0)
                        {
                            containerCheckbox.SetActive(false);
                        }
                        else
                        {
                            containerCheckbox.SetActive(true);
                            for (int i = 0; i < arrExt.Length; i++)
                            {
                                GameObject go_Chon = Instantiate(itemChon, transform.position, Quaternion.identity);
                                go_Chon.GetComponentInChildren<Text>().text = param.GetUtfStringArray("roomParaExtName")[i];
                                go_Chon.transform.SetParent(panelCheckBox, false);
                                go_Chon.GetComponent<TaoBanController>().setKeyExt(arrExt[i]);
                            }

                        }

                        List<GameObject> itemSelected = new List<GameObject>();
                        foreach (Transform tr in panelNunberPeople)
                        {
                            foreach (Transform trchild in tr)
                            {
                                for (int y = 0; y < tr.childCount; y++)
                                {

                                    if (trchild.gameObject.name == "imgSelect")
                                    {
                                        itemSelected.Add(trchild.gameObject);
                                        Debug.Log("hello");
                                    }
                                }
                            }

                        }
                        // The panel opens only after every item is built; the player-count list
                        // then scrolls through ScrollToRight on its parent ScrollRect.
                        taobanPannel.SetActive(true);
                        ScrollRect scroll = panelNunberPeople.parent.GetComponent<ScrollRect>();
                        scroll.ScrollToRight();

                    }
                    break;

                case "CREATE_TABLE":
                    if (param.GetBool("status") == true)
                    {
                        // Joins the new room with the id and password the server returns, closes
                        // the panel and stores the defaults under SoXu and SoLuongNguoi, the keys
                        // TaoBan reads for roomcash and maxuser.
                        Util.JoinRoom(param.GetInt("roomID"), param.GetUtfString("password"));
                        taobanPannel.SetActive(false);
                        PlayerPrefs.SetInt("SoXu", (int.Parse(defaultMucCuoc.ToString())));
                        PlayerPrefs.SetInt("SoLuongNguoi", defaultSoNguoi);
                    }
                    break;
                default:
                    break;
            }
        }

        void OnLogin(BaseEvent evt)
		{
            Debug.Log("OnLogin");
			// Both paths request game info; with a pending table the loading modal stays until the
			// GET_GAME_INFO reply, otherwise the lobby join goes out too and the modal is hidden
			// at once.
			if (StaticData.user.gameRoomId > 0)
			{
				GetGameInfo ();
			}
			else
			{
				GetGameInfo ();
				JoinLobbyRoom ();
				ModalLoading.Hide();
			}

        }

        void OnLoginError(BaseEvent evt)
        {
            Debug.Log(evt.Params["errorMessage"].ToString());
            int errorCode = 0;
            int.TryParse(evt.Params["errorCode"].ToString(), out errorCode);
            // The first failure with any code but 6 signs in again through the web service with
            // the stored name and MD5-hashed password, then retries the game login with the
            // refreshed user data. Code 6 or a later failure goes to the dialog.
            if (retryLoginCount == 0 && errorCode != 6)
            {
                retryLoginCount++;
                ModalLoading.Show();
                string userName = UserData.GetString("uname");
                string passwd = Util.CalculateMD5Hash(UserData.GetString("password"));
                // The coroutine runs on this MonoBehaviour, so it stops if the controller is
                // destroyed before the web reply comes back.
                StartCoroutine(Syrevia.Commons.SignIn(userName, passwd, delegate(SvcUserResult svcResult)
				{
					// A null result or any returned message counts as failure and ends in the same
					// dialog as a failed connection.
					if (svcResult != null &&  svcResult.messages.Count == 0)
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
            else
			{
                StaticData.LAST_SCENE = "Games";
				ModalLoading.Hide();
				string msg = "Không kết nối được tới máy chủ, vui lòng thử lại sau.";
				// For code 6 the server's own text is shown instead of the generic message.
				if (errorCode == 6)
				{
					msg = evt.Params["errorMessage"].ToString();
				}
                ModalDialogInstance.Instance.Show("LỖI KẾT NỐI", msg, null, null, "ĐÓNG", BackToLogin);
			}
        }

        void OnInvitation(BaseEvent evt)
        {
            // Invitations are shown only while the setting_invite preference is on, which it is
            // when never set.
            if (UserData.GetBool("setting_invite", true))
            {
                Invitation inv = evt.Params["invitation"] as Invitation;
                string content = inv.Params.GetUtfString(Syrevia.Params.MSG);
				string zoneName = inv.Params.GetUtfString("zone_name");
                int roomId = inv.Params.GetInt(Syrevia.Params.ROOMID);
                string roomPassword = inv.Params.GetUtfString(Syrevia.Params.PASSWORD);
                string host = inv.Params.ContainsKey(Syrevia.Params.HOST) ? inv.Params.GetUtfString(Syrevia.Params.HOST) : Config.SFS_DEFAULT_HOST;
				Debug.Log ("Invite from room " + roomId);
                // Both callbacks capture the same locals; declining overwrites them, and accepting
                // with an empty zone or the current one joins through Util.JoinRoom with the
                // invitation's room id and password.
                ModalDialogInstance.Init().Show(string.Empty, content, "Từ chối", delegate () {
                    roomId = -1;
                    roomPassword = string.Empty;
                    zoneName = string.Empty;
                }, "Đồng ý", delegate () {
                    ModalLoading.Show();
                    if (!string.IsNullOrEmpty(zoneName) &&
						!zoneName.Equals(sfs.CurrentZone)
					)
                    {
                    }
                    else
                    {
                        Util.JoinRoom(roomId, roomPassword);
                    }
                });
            }
        }

        void OnRoomAdd(BaseEvent evt)
        {
            Room room = (Room)evt.Params["room"];
            // Rooms of other groups are ignored; matching ones go through the same merge-or-append
            // path as the initial load.
            if (room.GroupId.Equals(selectedGroup))
            {
                AddRoomSFS(room);
            }
        }

        void OnRoomRemove(BaseEvent evt)
        {
            TabHeader tabHeader = TabSelectRoom.GetComponent<TabHeader>();
            Room room = (Room)evt.Params["room"];
            if (room.GroupId.Equals(selectedGroup))
            {
                // Only the current group's rooms reach RemoveRoomSFS, which matches them against
                // the tables list by room id.
                RemoveRoomSFS(room.Id);
            }
        }

        void OnRoomVariablesUpdate(BaseEvent evt)
        {
            Room room = (Room)evt.Params["room"];
            if (room.GroupId.Equals(selectedGroup))
            {
                ArrayList changedVars = (ArrayList)evt.Params["changedVars"];
                // Only a totalUser change refreshes the row, and at most once per event even when
                // several variables changed.
                foreach (string updatedVar in changedVars)
                {
                    if (updatedVar.Equals("totalUser"))
                    {
                        UpdateRoom(room);
                        break;
                    }
                }
            }
        }

        void OnRoomGroupSubscribe(BaseEvent evt)
        {
            Debug.Log ("subscribed group " + selectedGroup);
            // Arrives after LoadTableTemplate's subscribe request, so the template rows already
            // exist for live rooms to merge into; the room list read is the field's group, not the
            // event's.
            LoadTableSFS(selectedGroup);
        }

		private void JoinOtherZone (string otherZone, string host, int port, string serverId)
		{
			// Replaces the client: the old one is stripped and disconnected, and the new one in
			// thread-safe mode connects to otherZone on the default host at the given port. It
			// gets connection, login, extension and invitation handlers but no room list handlers.
			if (sfs != null)
			{
				sfs.RemoveAllEventListeners();
				sfs.Disconnect();
			}
			sfs = new SmartFox ();
			sfs.ThreadSafeMode = true;
			sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
			sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
			sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
			sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
			sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnResponse);
			sfs.AddEventListener(SFSEvent.INVITATION, OnInvitation);
			ConfigData cfg = new ConfigData ();
			cfg.Host = Config.SFS_DEFAULT_HOST;
			cfg.Port = port;
			cfg.Zone = otherZone;
			sfs.Connect(cfg);
		}
		#endregion

        #region button Clicked
        public void profileOnClick()
        {
            playerInfoDialog.SetActive(true);
            // Copies the lobby avatar's current sprite into the profile dialog as it opens.
            myAvatar.sprite = IconAvatar.sprite;
        }
        public void btnGiftClick()
        {
            GiftDialog.SetActive(true);
        }
        public void sendMessage()
        {
            sendMess.SetActive(true);
        }
        public void btnCreateTable()
        {
            // Asks for the create-table options of the current group with currency fixed to RUB;
            // the reply builds the panel in OnResponse under CREATE_TABLE_PREPARE.
            ISFSObject myPrepareParam = SFSObject.NewInstance();
            myPrepareParam.PutUtfString("zonename", sfs.CurrentZone);
            myPrepareParam.PutUtfString("groupid", selectedGroup);
            myPrepareParam.PutUtfString("currencyCode", "RUB");
            ConnectionManager.SendRequest("CREATE_TABLE_PREPARE", myPrepareParam);

        }

        public void TaoBan()
        {
            ISFSObject mycreatetable = SFSObject.NewInstance();
            // Stake and seat count come from the SoXu and SoLuongNguoi PlayerPrefs, which
            // PlayerPrefs.GetInt reads as 0 when unset; the password comes from passRoom.
            string pass = passRoom.text;
            mycreatetable.PutUtfString("roomname", string.Empty);
            mycreatetable.PutUtfString("groupid", selectedGroup);
            mycreatetable.PutDouble("roomcash", PlayerPrefs.GetInt("SoXu"));
            mycreatetable.PutInt("maxuser", PlayerPrefs.GetInt("SoLuongNguoi"));
            mycreatetable.PutUtfString("zonename", sfs.CurrentZone);
            mycreatetable.PutUtfString("password", pass);
            mycreatetable.PutUtfString("currencyCode", "RUB");
            // arrExtKey is filled by the CREATE_TABLE_PREPARE reply, so the panel has to be
            // prepared before this runs; options are sent only when keys exist.
            if (arrExtKey.Length > 0)
            {
                mycreatetable.PutBoolArray("extval", arrExtVal);
                mycreatetable.PutUtfStringArray("extkey", arrExtKey);
            }
            ConnectionManager.SendRequest("CREATE_TABLE", mycreatetable);
            for (int i = 0; i < arrExtKey.Length; i++)
            {
                Debug.Log(arrExtKey[i] + " - " + arrExtVal[i]);
            }
        }

        public void btnNaptien()
        {
            // Opens the top-up panel and makes cout odd, so the next Back press closes the panel
            // instead of leaving the lobby.
            napTien.SetActive(true);
            btnLobby_hide.SetActive(false);
            cout++;
        }






        #endregion
        public void backToMain()
        {
            print("backToMain");
            // Logs out, strips listeners and disconnects the shared connection, then clears it so
            // the next lobby Awake creates a fresh client; the sfs field itself is left set.
            ConnectionManager.Connection.Send(new LogoutRequest());
            ConnectionManager.Connection.RemoveAllEventListeners();
            ConnectionManager.Connection.Disconnect();
            ConnectionManager.Connection = null;
            AutoFade.LoadLevel("Games");

        }
    }
}
