/*
 * Fills a leaderboard panel of twenty pooled rows from one of three leader-board endpoints, chosen
 * by a 1-based tab index. Awake builds the rows and appends each child Button of PanelButton to
 * ListBtnTopPanel, so tab order equals child order; BtnClick and OnEnable then highlight one tab
 * and call LoadTopRich. LoadTopRich keeps at most one request coroutine in cLoadTop and, on
 * success, rewrites the rows from the JSON "data" array. Tab underlines and the separate listRank
 * labels are highlighted independently of each other.
 */
using Facebook.MiniJSON;
using Syrevia.Game;
using TELRINIA.UI.Prefaps;
using TELRINIA.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


namespace Syrevia.Game
{
	public class XepHangController : MonoBehaviour

	{

        /// <summary>
        /// These paths are relative to Commons.URLEndpoint.Main and are passed to
        /// Commons.GetDataAPI.
        /// </summary>
        const string GetTopRich = "leader-board/top-rich";
        const string GetTopPlayerTime = "leader-board/top-played-time";
        const string GetTopGamePlayer = "leader-board/top-game-players";

        /// <summary>
        /// Rows are pooled at twice this size, 20 in all, so a response is expected to hold at most
        /// 20 entries.
        /// </summary>
        const int SizeOfUserItem = 10;
        /// <summary>
        /// Awake appends PanelButton's child Buttons after any entries set in the inspector, and
        /// BtnClick reads this list at index - 1.
        /// </summary>
        [SerializeField]
        List<Button> ListBtnTopPanel;
        GameObject[] itemBtn;
        public Button[] UserItemBtn;
        public List<Text> listRank;
        public Sprite[] ListAvatar;
        public GameObject PanelButton;
        public RectTransform PanelUserItem;
        public GameObject BtnUserItem;
        bool checkInitUserItem;
        Coroutine cLoadTop;

        public void Awake()
        {
            itemBtn = new GameObject[SizeOfUserItem * 2];

            for (int i = 0; i < SizeOfUserItem * 2; i++)
            {
                this.itemBtn[i] = Instantiate(BtnUserItem);
                // UserItemIndex is 1-based, so row i carries i + 1.
                itemBtn[i].GetComponent<UserLeaderBoardEntity>().UserItemIndex = i + 1;
                // Passing false keeps the prefab's local layout instead of its world position.
                itemBtn[i].transform.SetParent(PanelUserItem, false);
                itemBtn[i].SetActive(false);
            }

            foreach (Transform t in PanelButton.transform)
            {
                ListBtnTopPanel.Add(t.gameObject.GetComponent<Button>());
            }

            ResetColorUnderBtn();

            // Index [1] takes the second Image under the tab; ResetColorUnderBtn and BtnClick use
            // the same index, so all three must point at the underline Image.
            ListBtnTopPanel[0].GetComponentsInChildren<Image>()[1].color = new Color(1, 1, 1, 1);

            ListAvatar = Resources.LoadAll<Sprite>("Sprites/avatar");
        }

        void OnEnable()
        {
            // Each enable reloads the wealth ranking, and its tab is the only one highlighted.
            LoadTopRich(GetTopRich, 1);
            ResetColorUnderBtn();
            ListBtnTopPanel[0].GetComponentsInChildren<Image>()[1].color = new Color(1, 1, 1, 1);
            resetRank();
            listRank[0].color = Config.HIGHLIGHT_COLOR;
        }

        /// <summary>
        /// Inspector hook for the rank labels: clears every listRank colour to white, then
        /// highlights only the one passed in.
        /// </summary>
        public void Btn(Text txtRank)
        {
            resetRank();
            txtRank.color = Config.HIGHLIGHT_COLOR;
        }

        void resetRank()
        {
            for (int i = 0; i < listRank.Count; i++)
            {
                listRank[i].color = Color.white;
            }
        }

        public void LoadTopRich(string getTop, int index)
        {
            string gameTypeVal = string.Empty;

            Dictionary<string, string> KeyValue = new Dictionary<string, string>();

            // Tabs 1 and 2, and any index outside 3 to 9, send an empty gameType; for example,
            // BtnClick(5) requests top-game-players with "KIWI_TLMN".
            switch (index)
            {
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    gameTypeVal = "KIWI_TaLa";
                    break;
                case 4:
                    gameTypeVal = "KIWI_SamLoc";
                    break;
                case 5:
                    gameTypeVal = "KIWI_TLMN";
                    break;
                case 6:
                    gameTypeVal = "KIWI_MauBinh";
                    break;
                case 7:
                    gameTypeVal = "KIWI_Lieng";
                    break;
                case 8:
                    gameTypeVal = "KIWI_XiTo";
                    break;
                case 9:
                    gameTypeVal = "KIWI_XocDia";
                    break;
            }

            // The key is sent even when its value is empty.
            KeyValue.Add("gameType", gameTypeVal);

            // A request still on its way is dropped, so only the last tab picked fills the rows.
            if (cLoadTop != null)
            {
                StopCoroutine(cLoadTop);
            }
            cLoadTop = StartCoroutine(Commons.GetDataAPI(Commons.URLEndpoint.Main, getTop, KeyValue, (UnityWebRequest www) =>
            {
                if (www.error == null)
                {
                    Debug.Log(www.downloadHandler.text);

                    IDictionary responseObj = (IDictionary)Json.Deserialize(www.downloadHandler.text);

                    IList items = (IList)responseObj["data"];
                    // Every row is hidden first, so a shorter list than the last one leaves no
                    // stale rows visible.
                    foreach (GameObject row in itemBtn)
                    {
                        row.SetActive(false);
                    }

                    for (var i = 0; i < items.Count; i++)
                    {
                        IDictionary item = (IDictionary)items[i];

                        string userName = item["username"].ToString();

                        itemBtn[i].SetActive(true);

                        itemBtn[i].GetComponent<UserLeaderBoardEntity>().txtUserName.text = userName;

                        string ava = item["avatar"].ToString();

                        // Each avatar loads in its own coroutine, which is not held in cLoadTop.
                        StartCoroutine(Util.LoadAvatar(itemBtn[i].GetComponent<UserLeaderBoardEntity>().avatar, ava));

                        int rank = i + 1;
                        // Row i always shows rank i + 1, so rows one to three get a medal sprite
                        // and every later row has its medal Image made fully transparent.
                        switch(rank)
                        {
                            case 1:
                                itemBtn[i].GetComponent<UserLeaderBoardEntity>().imgHuyChuong.sprite = Resources.Load<Sprite>("Sprites/Game/ppup-xephang-1");
                                break;
                            case 2:
                                itemBtn[i].GetComponent<UserLeaderBoardEntity>().imgHuyChuong.sprite = Resources.Load<Sprite>("Sprites/Game/ppup-xephang-2");
                                break;
                            case 3:
                                itemBtn[i].GetComponent<UserLeaderBoardEntity>().imgHuyChuong.sprite = Resources.Load<Sprite>("Sprites/Game/ppup-xephang-3");
                                break;
                            default:
                                itemBtn[i].GetComponent<UserLeaderBoardEntity>().imgHuyChuong.color = new Color(1, 1, 1, 0);
                                break;
                        }

                        // Tab 1 shows balance through GetFriendlyNumber with a coin icon, tab 2
                        // shows totalTime as seconds through FormatSeconds with a clock, and every
                        // game tab shows the level text with a star.
                        switch (index)
                        {
                            case 1:
                                double balance = double.Parse(item["balance"].ToString());

                                itemBtn[i].GetComponent<UserLeaderBoardEntity>().txtAmt_K.text = Commons.GetFriendlyNumber(balance);

                                itemBtn[i].GetComponent<UserLeaderBoardEntity>().imgStarChange.sprite = Resources.Load<Sprite>("Sprites/Game/icon_xu");
                                break;
                            case 2:

                                string playTime = item["totalTime"].ToString();

                                itemBtn[i].GetComponent<UserLeaderBoardEntity>().txtAmt_K.text = FormatSeconds(float.Parse(playTime));

                                itemBtn[i].GetComponent<UserLeaderBoardEntity>().imgStarChange.sprite = Resources.Load<Sprite>("Sprites/PopUp/clock");
                                break;
                            default:

                                string Lv = item["level"].ToString();

                                itemBtn[i].GetComponent<UserLeaderBoardEntity>().txtAmt_K.text = Lv;

                                itemBtn[i].GetComponent<UserLeaderBoardEntity>().imgStarChange.sprite = Resources.Load<Sprite>("Sprites/PopUp/icon_star");
                                break;
                        }
                    }
                }
                else
                {
                    // On failure the rows keep whatever they showed before.
                    ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
                }
            }));
        }

        /// <summary>
        /// index is 1-based and matches tab order; 1 loads the wealth list, 2 the play-time list,
        /// and any other value the per-game list, with the underline set to HIGHLIGHT_COLOR where
        /// Awake and OnEnable use plain white.
        /// </summary>
        public void BtnClick(int index)
        {
            Debug.Log("index " +index);

            switch (index)
            {
                case 1:
                    Debug.Log(ListBtnTopPanel[index - 1].GetComponentInChildren<Image>().name);
                  
                    ResetColorUnderBtn();
                    ListBtnTopPanel[index - 1].GetComponentsInChildren<Image>()[1].color = Config.HIGHLIGHT_COLOR;
                    LoadTopRich(GetTopRich, index);
                    break;
                case 2:
                    ResetColorUnderBtn();
                    ListBtnTopPanel[index - 1].GetComponentsInChildren<Image>()[1].color = Config.HIGHLIGHT_COLOR;
                    LoadTopRich(GetTopPlayerTime, index);
                    break;
                default:
                    ResetColorUnderBtn();
                    ListBtnTopPanel[index - 1].GetComponentsInChildren<Image>()[1].color = Config.HIGHLIGHT_COLOR;
                    LoadTopRich(GetTopGamePlayer, index);
                    break;
            }
        }

        public void ResetColorUnderBtn()
        {
            // Alpha zero hides every tab's underline before one is shown again.
            Color hiddenColor = new Color(1, 1, 1, 0);

            for (int i = 0; i < this.ListBtnTopPanel.Count; i++)
            {
                this.ListBtnTopPanel[i].GetComponentsInChildren<Image>()[1].color = hiddenColor;
            }
        }


        public void btnCloseClick()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Truncates to whole seconds; 3725.9 becomes 3725, giving 1 hour, 2 minutes and 5 seconds,
        /// shown as "01:02.05". Hours above 99 simply print more digits.
        /// </summary>
        string FormatSeconds(float elapsed)
        {
            int totalSeconds = (int)elapsed;
            int hours = totalSeconds / 3600;
            totalSeconds %= 3600;
            int minutes = totalSeconds / 60;
            int seconds = totalSeconds % 60;
            return String.Format("{0:00}:{1:00}.{2:00}", hours, minutes, seconds);
        }
    }
}
