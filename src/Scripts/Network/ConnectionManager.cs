/*
 * Keeps the app's single SmartFox connection in static fields and routes server-wide extension
 * replies. Reading or setting Connection creates a persistent host object on first use. That
 * object pumps the connection's events each physics step, and setting Connection also registers
 * OnResponse. OnResponse acts by command: chat messages go to the chat popup, jackpot lists fill
 * the game icons, and global messages show notices, update counters or animate the cash text. The
 * cash animation runs in UpdateCurrencyTextBox and shares coroutineUpdateCash and
 * lastUpdateTotalCash with OnResponse, so a newer cash update can cut off an older one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TELRINIA.UI.Game;
using TELRINIA.UI.Prefaps;
using TELRINIA.Utility;
using Syrevia;
using UnityEngine;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Core;
using Syrevia.ChatPopup;
using Random = System.Random;
using UnityEngine.SceneManagement;
using Facebook.MiniJSON;
using TELRINIA;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

namespace Scripts.Network
{
    //! Handle the connection and exchange of data with the server.
    //! The class is a Singleton instance.
    public class ConnectionManager : MonoBehaviour
    {
        /// <summary>
        /// Created by the Connection accessors and used by OnResponse to start coroutines, so it
        /// exists once Connection has been read or set.
        /// </summary>
        private static ConnectionManager mInstance;

        private static SmartFox sfs;
        private static Coroutine coroutineUpdateCash = null;
        /// <summary>
        /// Zero or less means no cash animation is pending. A positive value is the amount the cash
        /// text should end at.
        /// </summary>
        private static double lastUpdateTotalCash = 0;
        public static SmartFox Connection
        {
            get
            {
                if (mInstance == null)
                {
                    // Creating the host here, when it is missing, is what starts FixedUpdate
                    // pumping events. IsInitialized does not create it.
                    mInstance = new GameObject("ConnectionManager").AddComponent(typeof(ConnectionManager)) as ConnectionManager;
                }
                return sfs;
            }
            set
            {
                if (mInstance == null)
                {
                    mInstance = new GameObject("ConnectionManager").AddComponent(typeof(ConnectionManager)) as ConnectionManager;
                }

                sfs = value;

                // Each new connection gets the global handler registered on it.
                AddListenerHandleGlobalMessage();
            }
        }

        public static bool IsInitialized
        {
            get
            {
                return (sfs != null);
            }
        }

        /// <summary>
        /// All three overloads need Connection to be set first. This one also writes the room name
        /// into the given parameters.
        /// </summary>
        public static void SendRequest(string cmd, ISFSObject parameters, string roomName)
        {
            parameters.PutUtfString("room", roomName);
            sfs.Send(new ExtensionRequest(cmd, parameters));
        }

        public static void SendRequest(string cmd, ISFSObject parameters)
        {
            sfs.Send(new ExtensionRequest(cmd, parameters));
        }

        public static void SendRequest(string cmd)
        {
            sfs.Send(new ExtensionRequest(cmd, new SFSObject()));
        }

        private void Awake()
        {
            // Keeps the host object, and with it event pumping, alive across scene loads.
            DontDestroyOnLoad(this);
        }

        private void FixedUpdate()
        {
            if (sfs != null)
            {
                // Dispatches the events the connection has queued to every registered listener,
                // including OnResponse and listeners added by other scripts.
                sfs.ProcessEvents();
            }
        }

        public void OnApplicationQuit()
        {
            if (sfs != null)
            {
                if (sfs.IsConnected)
                {
                    sfs.Disconnect();
                }

                // Clearing the reference makes IsInitialized false and stops event pumping.
                sfs = null;
            }
        }

        public void Disconnect()
        {
            // Disconnect does the same as quitting: it drops the connection and clears the
            // reference.
            OnApplicationQuit();
        }
        private static EventListenerDelegate _onResponseToRemove;
        private static EventListenerDelegate _onResponse;
        public static void AddListenerHandleGlobalMessage()
        {
            if (sfs != null)
            {
                // Removing the handler before adding it keeps a single registration on repeated
                // calls, since delegates for the same static method compare equal.
                sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, _onResponseToRemove ?? (_onResponseToRemove = OnResponse));
                sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, _onResponse ?? (_onResponse = OnResponse));
            }
        }

        private static void OnResponse(BaseEvent evt)
        {
            string cmd = evt.Params["cmd"] as string;
            SFSObject pars = (SFSObject)evt.Params["params"];

            // The chat message is forwarded first. The unread marker animates only when the chat
            // popup is not showing.
            if ("CHAT_SEND_MESS".Equals(cmd))
            {
                HUDCanvas.Instance.ChatDialog.GetComponent<ChatPopupManager>().Send_Message(pars);
                if (!HUDCanvas.Instance.chatPopup.gameObject.activeInHierarchy)
                {
                    Debug.Log("Có tin nhắn chưa đọc!");
                    HUDCanvas.Instance.itemChatNew.GetComponent<Animator>().enabled = true;
                }
                else
                {
                    HUDCanvas.Instance.itemChatNew.GetComponent<Animator>().enabled = false;
                }
            }
            if ("GET_JAR_LOGIN".Equals(cmd))
            {
                ISFSObject par = (SFSObject)evt.Params["params"];
                string listjar = par.GetUtfString("jarLogin");

                // jarLogin is a JSON array of arrays, and row a fills huGame[a, b] from each
                // element's text. For example, [[100,200,300]] sets huGame[0,0], huGame[0,1] and
                // huGame[0,2] to 100, 200 and 300.
                IList huGameLogin = (IList)Json.Deserialize(listjar);
                // Nothing happens unless both the GameController and PanelGameList objects are in
                // the scene.
                if (GameObject.Find("GameController") != null && GameObject.Find("PanelGameList") != null)
                {
                    for (int a = 0; a < huGameLogin.Count; a++)
                    {
                        var packet = (IList)huGameLogin[a];
                        for (int b = 0; b < packet.Count; b++)
                        {
                            HUDCanvas.Instance.huGame[a, b] = int.Parse(packet[b].ToString());
                        }
                    }

                    var data = GameObject.Find("GameController").GetComponent<GamesController>().PanelGameList;
                    int numberjar = 0;
                    foreach (Transform item in data)
                    {
                        // Only the first three icons are updated; reaching the fourth child
                        // returns from OnResponse.
                        switch (numberjar)
                        {
                            case 0:

                                break;
                            case 1:

                                break;
                            case 2:

                                break;
                            case 3:
                                return;
                        }

                        item.gameObject.GetComponent<GameIcon>().setTextHu(HUDCanvas.Instance.huGame[numberjar, 0], HUDCanvas.Instance.huGame[numberjar, 1], HUDCanvas.Instance.huGame[numberjar, 2]);
                        numberjar++;
                    }
                }
            }
            if ("Jar_Diamond".Equals(cmd))
            {
                ISFSObject par = evt.Params["params"] as SFSObject; ;
                string listJar = par.GetUtfString("Jar_Result");
                // Jar_Result must be a JSON list with at least three numbers. The diamond list
                // goes to icon 0, the fruit list to icon 1 and the AICAP list to icon 2.
                IList HuDiamond = (IList)Json.Deserialize(listJar);
                if (GameObject.Find("GameController") != null &&GameObject.Find("PanelGameList") != null)
                {
                    var data = GameObject.Find("GameController").GetComponent<GamesController>().PanelGameList;
                    int numberjar = 0;
                    foreach (Transform item in data)
                    {
                        switch (numberjar)
                        {
                            case 0:
                                item.gameObject.GetComponent<GameIcon>().setTextHu(int.Parse(HuDiamond[0].ToString()), int.Parse(HuDiamond[1].ToString()), int.Parse(HuDiamond[2].ToString()));
                                break;
                     
                        }
                        numberjar++;

                    }
                }
            }

            if ("Jar_HoaQua".Equals(cmd))
            {
                ISFSObject par = evt.Params["params"] as SFSObject; ;
                string listJar = par.GetUtfString("Jar_Result");
                IList HuFruit = (IList)Json.Deserialize(listJar);
                if (GameObject.Find("GameController") != null &&GameObject.Find("PanelGameList") != null)
                {
                    var data = GameObject.Find("GameController").GetComponent<GamesController>().PanelGameList;
                    int numberjar = 0;
                    foreach (Transform item in data)
                    {
                        switch (numberjar)
                        {
                            case 1:
                                item.gameObject.GetComponent<GameIcon>().setTextHu(int.Parse(HuFruit[0].ToString()), int.Parse(HuFruit[1].ToString()), int.Parse(HuFruit[2].ToString()));
                                break;

                        }
                        numberjar++;

                    }
                }
            }
            if ("JAR_AICAP".Equals(cmd))
            {
                ISFSObject par = evt.Params["params"] as SFSObject; ;
                string listJar = par.GetUtfString("Jar_Result");
                IList HuAiCap = (IList)Json.Deserialize(listJar);
                if (GameObject.Find("GameController") != null &&GameObject.Find("PanelGameList") != null)
                {
                    var data = GameObject.Find("GameController").GetComponent<GamesController>().PanelGameList;
                    int numberjar = 0;
                    foreach (Transform item in data)
                    {
                        switch (numberjar)
                        {

                            case 2:
                                item.gameObject.GetComponent<GameIcon>().setTextHu(int.Parse(HuAiCap[0].ToString()), int.Parse(HuAiCap[1].ToString()), int.Parse(HuAiCap[2].ToString()));
                                break;
                        }
                        numberjar++;

                    }
                }
            }
           
            if ("GLOBAL_MESSAGE".Equals(cmd))
            {
                ISFSObject data = evt.Params["params"] as SFSObject;
                // Messages without a type key are ignored entirely, their text included.
                if (data.ContainsKey(Params.GLOBAL_MESSAGE_TYPE))
                {
                    string msg = data.GetUtfString("message");
                    if (!string.IsNullOrEmpty(msg))
                    {
                        // With DROP_DOWN the text appears as a sliding notice, and with JACKPOT as
                        // well it also queues a looping broadcast. Without DROP_DOWN the text goes
                        // to a modal dialog.
                        if (data.ContainsKey("DROP_DOWN"))
                        {
                            mInstance.StartCoroutine(NotificationShowInstance.Init().ShowNoti(string.Empty, msg));
                            if (data.ContainsKey("JACKPOT"))
                            {

                                BroadCastItem broadCast = new BroadCastItem(msg, LifeCycle.Loop, BroadcastType.Normal, BroadcastPriority.Normal, string.Empty, 1);
                                StaticData.BroadCastListItem.Add(broadCast);
                            }

                        }
                        else
                        {
                            ModalDialogInstance.Instance.Show(msg);
                        }
                    }

                    // The text is handled before any type branch, so one typed message can both
                    // show text and update state.
                    string globalType = data.GetUtfString(Params.GLOBAL_MESSAGE_TYPE);
                    if (globalType.Equals(Params.GLOBAL_MESSAGE_UPDATE_CASH))
                    {
                        double changeUserCash = data.GetDouble("userCashAffect");
                        // A value of −1 marks a mini game update, which leaves the stored balance
                        // alone. Otherwise the balance changes first and its new value becomes the
                        // target: 1000 plus 200 gives 1200.
                        double totalCash = -1;

                        if (!data.ContainsKey(Params.GLOBAL_MINI_GAME))//neu la minigame thi khong can update user cash
                        {
                            StaticData.baseUser.balances.RUB += changeUserCash;
                            totalCash = StaticData.baseUser.balances.RUB;
                        }

                        //cap nhat coin tren status bar
                        string tag = "TextUserCash";
                        // TAG picks which tagged text object to animate, and delay holds the
                        // animation back by that many seconds.
                        if (data.ContainsKey("TAG"))
                        {
                            tag = data.GetUtfString("TAG");
                        }
                        float delay = 0;
                        if (data.ContainsKey("delay"))
                        {
                            delay = data.GetFloat("delay");
                        }
                        // If no object has the tag, the balance still changes, but no animation
                        // starts and the pending value stays as it was.
                        GameObject gameobj = GameObject.FindGameObjectWithTag(tag);

                        if (gameobj != null)
                        {
                            // A positive lastUpdateTotalCash means an earlier animation is pending: it holds
                            // that animation's total, or the end value that one without a total takes on when
                            // it reads the text and no other value is pending. It is stopped and its text
                            // jumps to that value before the new one starts.
                            if (coroutineUpdateCash != null && lastUpdateTotalCash > 0)
                            {
                                mInstance.StopCoroutine(coroutineUpdateCash);

                                Text text = gameobj.GetComponent<Text>();
                                text.text = Syrevia.Commons.GetFriendlyNumber(lastUpdateTotalCash);
                            }
                            // Recorded before the coroutine starts. A mini game update stores −1
                            // here, which UpdateCurrencyTextBox may replace with its computed end
                            // value.
                            lastUpdateTotalCash = totalCash;
                            coroutineUpdateCash = mInstance.StartCoroutine(UpdateCurrencyTextBox(gameobj, changeUserCash, totalCash, delay));
                        }

                        // A cash update ends handling here, so no later type is checked.
                        return;
                    }

                    if (globalType.Equals(Params.GLOBAL_MESSAGE_NEW_MAIL))
                    {
                        HUDCanvas.Instance.red_icon_mail.SetActive(true);

                        return;
                    }
                    if (globalType.Equals("broadCast"))
                    {
                        string userName = data.GetUtfString(Params.BROADCAST_USER_NAME);
                        double winCash = data.GetDouble(Params.BROADCAST_WIN_CASH);
                        string roomName = Syrevia.Commons.GetRoomName(data.GetUtfString(Params.BROADCAST_ROOM_NAME));

                        return;
                    }
                    if (globalType.Equals(Params.GLOBAL_MESSAGE_EVENTS))
                    {
                        string broadcast = data.GetUtfString(Params.JSON_DATA_EVENT);

                        Debug.Log("Broadcast update: " + broadcast);
                        return;
                    }
                    if (globalType.Equals("VQMM_GET_STATE"))
                    {
                        Debug.Log("SO LAN QUAY :" + data.GetInt("soLuotQuay"));
                        // Stores the remaining spin count and refreshes the new-item icons.
                        HUDCanvas.Instance.notiNumberVongQuay = data.GetInt("soLuotQuay");
                        HUDCanvas.Instance.SetIconNew();
                        return;
                    }
                    if (globalType.Equals(Params.GLOBAL_MESSAGE_NEW_TASK))
                    {
                        // Defaults to one new task when the server sends no count.
                        int newItemCount = 1;
                        if (data.ContainsKey(Params.NEW_ITEM_COUNT))
                        {
                            newItemCount = data.GetInt(Params.NEW_ITEM_COUNT);
                        }
                        // The count is added only while the HUD's parent is active; otherwise it
                        // is dropped.
                        if (HUDCanvas.Instance.transform.parent.gameObject.activeInHierarchy)
                        {
                            HUDCanvas.Instance.notiNumberNhiemVu += newItemCount;
                            HUDCanvas.Instance.SetIconNew();
                        }
                        return;
                    }
                }
            }
        }

        public static IEnumerator UpdateCurrencyTextBox(GameObject goUserCash, double changeCash, double totalCash, float delayTime)
        {
            // The wait comes first, so the text is read after the delay rather than when the
            // update arrived.
            if (delayTime > 0)
            {
                yield return new WaitForSeconds(delayTime);
            }
            Text txtUserCash = goUserCash.GetComponent<Text>();
            double oldCash = 0;
            // Text that does not parse as a number counts as zero, so the animation then starts
            // from 0.
            if (!double.TryParse(txtUserCash.text, out oldCash))
            {
                oldCash = 0;
            }
            double newCash = oldCash + changeCash;
            // Only a mini game update with nothing pending records its end value, so that an
            // interrupting update can jump the text straight to it.
            if (totalCash == -1 && lastUpdateTotalCash <= 0)
            {
                lastUpdateTotalCash = newCash;
            }
            // Counts the text from the old value to the new one over one second before going on.
            yield return mInstance.StartCoroutine(Syrevia.Commons.CurrencyChange(txtUserCash, oldCash, newCash, 1f, true));

            if (totalCash != -1)
            {
                // Ends on the exact balance, for example 1200, even if the text it counted from
                // did not match the stored balance.
                txtUserCash.text = Syrevia.Commons.GetFriendlyNumber(totalCash);
            }
            // Marks nothing as pending. coroutineUpdateCash still points at the finished
            // coroutine, so this zero is what stops OnResponse from treating it as running.
            lastUpdateTotalCash = 0;
        }


    }

}
