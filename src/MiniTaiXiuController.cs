/*
 * Drives the client panel of a dice mini game run by a SmartFox server extension, where each round
 * is decided by whether the summed dice exceed 10. Server replies reach ResponseReceived, which
 * FixedUpdate triggers through ProcessEvents, and each reply is routed by its command name to a
 * handler that syncs state, starts a round, confirms a bet, locks betting or shows the result. The
 * player first picks a side (checkCuocIndex 1 or 2), then stacks chip values into mucCuoc, and
 * confirms to send them; the server's reply then sets totalBet. FixedUpdate also ticks the
 * countdown and asks for full state again whenever 4 seconds pass with no event that resets
 * countdownLoadState. The other handlers open and close the history, statistics and guide panels,
 * and load a top-winners list over HTTP.
 */
using Facebook.MiniJSON;
using Syrevia;
using TELRINIA.UI.Prefaps;
using TELRINIA.Utility;
using Scripts.Network;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class MiniTaiXiuController : MonoBehaviour
{
    #region  Initialization
    /// <summary>
    /// Static flag that is true between OnEnable and OnDisable. LoadState and ShowResult check it
    /// before starting counter, bar and logo animations.
    /// </summary>
    public static bool CheckActive;
    /// <summary>
    /// Each member's name is also an Animator state name:
    /// ScoreAnimation[i].Play(scoreState.ToString()) plays "Idle" or "Dice1".."Dice6".
    /// </summary>
    public enum SCORE_STATE { Idle, Dice1, Dice2, Dice3, Dice4, Dice5, Dice6 }
    private enum GAME_STATE { STARTING, PLAYING, FINISHING, PREPARING }
    /// <summary>
    /// Side codes sent as "kieuCuoc" and read back from the server. checkCuocIndex uses the same
    /// 0/1/2 values, so BtnXacNhan[checkCuocIndex - 1] is the confirm button for Tai (0) or Xiu
    /// (1).
    /// </summary>
    private enum DAT_CUA { CHUA_DAT = 0, TAI = 1, XIU = 2 }

    #region Values
    SmartFox sfs = null;
    float timeCountDown = 0;
    GAME_STATE gameState;
    SCORE_STATE scoreState;
    public Syrevia.BetManager betPanel;
    /// <summary>
    /// Pending chip total not yet sent to the server. The confirm, cancel, side-switch and reset
    /// paths clear it, and each chip click adds to it.
    /// </summary>
    double mucCuoc = 0;
    /// <summary>
    /// Chip values by button index. Start fills it with 100..1000, and a server "dsMucCuoc" list
    /// replaces it with that list's first 7 entries.
    /// </summary>
    List<double> ListMucCuoc;
    #endregion

    #region UI
    public Text SoTienUserBetTaiTxt;
    public Text SoTienUserBetXiuTxt;
    public Text SoTienTatCaBetTaiTxt;
    public Text SoTienTatCaBetXiuTxt;
    public Text TongSoUserTaiTxt;
    public Text TongSoUserXiuTxt;
    public Text TimeDown;
    public Button btnCuocTai;
    public Button btnCuocXiu;
    public GameObject Guide;
    public Image ProcessTimer;
    public Image LoadBar_TaiXiu;
    public Image[] ListHistory;
    public Sprite taiImage, xiuImage;
    public Sprite btnCuoc_on;
    public Sprite btnCuoc_off;
    public Sprite btntai_On;
    public Sprite btnTai_off;
    public Sprite btnXiu_on;
    public Sprite btnXiu_off;
    public Text coinReceived;
    bool isShowCashAnim;
    public List<Image> listLichSuShow;
    public Text lichSuTaiTxt;
    public Text lichSuXiuTxt;
    /// <summary>
    /// Round sums, oldest first. A value above 10 is drawn as a Tai result, anything else as Xiu.
    /// </summary>
    List<int> lsHistory = null;
    /// <summary>
    /// Full length of the timer, passed with the remaining time to Commons.TimerCountDown for
    /// ProcessTimer.
    /// </summary>
    private float timeWait;
    /// <summary>
    /// Remaining seconds of the current phase. It is set from "timeRemain" and lowered in
    /// FixedUpdate.
    /// </summary>
    float timeCountDownTemp;
    /// <summary>
    /// Coroutines started from ShowResult, kept so OnDisable can stop them.
    /// </summary>
    List<IEnumerator> listCo;
    double a;
    #endregion
    #endregion
    #region SetActive

    private void OnEnable()
    {

        betPanel.gameObject.SetActive(false);
        // With checkOn set, the next LoadState runs ResetInfo and rebuilds the timer and history
        // instead of only refreshing the totals.
        checkOn = true;
        CheckActive = true;
        // A new list is made on every enable, so OnDisable only stops coroutines started during
        // the current activation.
        listCo = new List<IEnumerator>();
        coinReceived.gameObject.SetActive(false);
        mucCuoc = 0;
        Debug.Log("total bet : " + totalBet);
        // totalBet survives a disable, so a bet already confirmed this round keeps both side
        // buttons hidden after the panel is shown again.
        if (totalBet > 0)
        {
            btnCuocTai.gameObject.SetActive(false);
            btnCuocXiu.gameObject.SetActive(false);
            Debug.Log("total bet : " + totalBet);
        }
    }
    private void OnDisable()
    {
        CheckActive = false;
        if (listCo.Count > 0)
        {
            for (int i = 0; i < listCo.Count; i++)
            {
                StopCoroutine(listCo[i]);
            }
        }
        if (sfs != null)
        {
            // Unsubscribing here stops a disabled panel from handling server replies until
            // ShowPopup subscribes it again.
            sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
        }
    }
    #endregion
    void Start()
    {
        // Seeds the blink iterators so StopCoroutine in Btn_Cuoc_Tai_Xiu always has an iterator,
        // even before any chip click.
        DatTaiIE = AniImage(TaiLogoIma);
        DatXiuIE = AniImage(XiuLogoIma);
        lsHistory = new List<int>();
        TimeDown.gameObject.SetActive(true);
        DiceAnimation.SetActive(false);
        gameState = GAME_STATE.STARTING;
        scoreState = SCORE_STATE.Idle;
        ListMucCuoc = new List<double>();
        // Default chip values 100, 200, ... 1000, used until a state sync brings "dsMucCuoc".
        for (int i = 1; i < 11; i++)
        {
            ListMucCuoc.Add(i * 100);
        }

        for (int i = 0; i < 7; i++)
        {
            // Copies the loop index so each listener keeps its own chip index. A for-loop variable
            // is shared by all closures, so without the copy every chip would pass 7.
            int temp = i;
            ListBtnCuoc[i].onClick.AddListener(delegate { DatCuoc_OnClick(temp); });
        }

        RectTransform mr = (RectTransform)transform;

        // Screen limits for the panel's centre, half the panel size in from each edge.
        leftBorder = mr.rect.width / 2;
        rightBorder = Screen.width - mr.rect.width / 2;
        topBorder = Screen.height - mr.rect.height / 2;
        botBorder = mr.rect.height / 2;


    }
    void FixedUpdate()
    {
        // Runs even without a connection, so the countdown keeps falling while disconnected. In
        // FixedUpdate, Time.deltaTime returns the fixed step.
        timeCountDownTemp -= Time.deltaTime;
        if (sfs != null)
        {
            // Dispatches queued SmartFox events, so ResponseReceived and every handler it calls
            // run here, on the main thread.
            sfs.ProcessEvents();
        }
        if (ConnectionManager.IsInitialized == false)
        {
            return;
        }
        // countdownLoadState is zeroed by GetState, LoadState, CanCua and ShowResult. If none of
        // those happens for 4 seconds, ShowPopup subscribes again and asks for state.
        countdownLoadState += Time.deltaTime;
        if (countdownLoadState >= 4 || StaticData.CheckChangeScene)
        {
            ShowPopup();
            StaticData.CheckChangeScene = false;
        }
        if (timeCountDownTemp > 0)
        {
            if (timeCountDownTemp < 3 && StaticData.CheckChangeScene)
            {
                sfs = ConnectionManager.Connection;
                sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
                sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
                StaticData.CheckChangeScene = false;
                btnCuocTai.gameObject.SetActive(false);
                btnCuocXiu.gameObject.SetActive(false);
            }
            // Shows whole seconds, cut down: 4.8 displays as "4".
            TimeDown.text = ((int)timeCountDownTemp).ToString();
            // In the last 0.3 s of a phase, the larger side's total is shown as the smaller side's
            // amount and the bar eases back to 0.5. Example: Tai 5000, Xiu 3000 gives Tai's label
            // 3000, so both sides read 3000. This runs on every fixed step inside that window.
            if (timeCountDownTemp < 0.3f)
            {
                if (soTienDatCuaTai > soTienDatCuaXiu)
                {
                    SoTienTatCaBetTaiTxt.text = Commons.GetFriendlyNumber(soTienDatCuaXiu);
                }
                else
                {
                    SoTienTatCaBetXiuTxt.text = Commons.GetFriendlyNumber(soTienDatCuaTai);
                }
                StartCoroutine(LoadBar_TaiXiuChange(LoadBar_TaiXiu, LoadBar_TaiXiu.fillAmount, .5f, 1, true));
            }
            Commons.TimerCountDown(ProcessTimer, timeWait, timeCountDownTemp);
        }

    }

    #region Event
    void ResponseReceived(BaseEvent evt)
    {
        // Every extension reply carries its command name in "cmd" and its payload in "params".
        string cmd = (string)evt.Params["cmd"];
        SFSObject pars = (SFSObject)evt.Params["params"];
        string mess = String.Empty;
        if (pars.ContainsKey("message"))
        {
            mess = pars.GetUtfString("message");
        }
        // Replies without a true "statusMini" are dropped here, before any handler sees them.
        if (!pars.GetBool("statusMini"))
        {
            return;
        }
        switch (cmd)
        {
            case "MINI_TAI_XIU_GET_STATE":
                // "PHE" is a fraction shown as a percentage, so 0.03 displays as 3. When the key
                // is missing, 0.02 × 100 = 2 is shown.
                if (!pars.ContainsKey("PHE")) pheTxt.text = string.Format("- Hệ thống sẽ tính phí {0}% số tiền dựa trên tiền thắng.\n--------------------------------------------------------------------------------- ", 0.02 * 100);
                else pheTxt.text = string.Format("- Hệ thống sẽ tính phí {0}% số tiền dựa trên tiền thắng.\n--------------------------------------------------------------------------------- ", pars.GetDouble("PHE") * 100);
                LoadState(pars);

                break;
            case "MINI_TAI_XIU_START":
                GameStart(pars);
                break;
            case "MINI_TAI_XIU_DAT_CUOC":
                KqDatCuoc(pars);
                break;
            case "MINI_TAI_XIU_CAN_CUA":
                CanCua(pars);
                break;
            case "MINI_TAI_XIU_TRA_TIEN_CAN_CUA":
                TraTienCanCua(pars);
                break;
            case "MINI_TAI_XIU_KQ":
                ShowResult(pars);
                break;
            default:

                break;
        }
    }

    public void ShowPopup()
    {
        if (ConnectionManager.IsInitialized == false)
        {
            return;
        }
        // Removing before adding keeps one subscription, even though FixedUpdate calls this every
        // 4 seconds.
        sfs = ConnectionManager.Connection;
        sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
        GetState();
    }
    public void GetState()
    {
        Debug.Log("Send request: MINI_TAI_XIU_GET_STATE");
        // Restarts the 4-second window, so the next automatic resync is counted from this request.
        countdownLoadState = 0;
        if (sfs != null)
        {
            Debug.Log("Send request: MINI_TAI_XIU_GET_STATE");
            ISFSObject data = SFSObject.NewInstance();
            data.PutUtfString("miniGame", "taiXiu");
            data.PutUtfString("cmd", "MINI_TAI_XIU_GET_STATE");
            sfs.Send(new ExtensionRequest("MINI_TAI_XIU_GET_STATE", data));
        }
    }
    public Text pheTxt;
    bool checkOn = true;
    /// <summary>
    /// Totals for all players on each side, from "taiTotalCash" and "xiuTotalCash".
    /// </summary>
    double soTienDatCuaTai;
    double soTienDatCuaXiu;
    /// <summary>
    /// Amount shown in the player's own bet label, made of the confirmed bet plus pending chips.
    /// Cancel and the lock step compare it with totalBet.
    /// </summary>
    double soTienUserDatCuaTemp;
    /// <summary>
    /// Player's own bets on each side as reported by the latest state sync.
    /// </summary>
    double soTienDatCuaXiuOwner = 0;
    double soTienDatCuaTaiOwner = 0;
    /// <summary>
    /// Chosen side: 0 none, 1 Tai, 2 Xiu. Most bet paths branch on it.
    /// </summary>
    int checkCuocIndex;
    public Sprite HuyOn, HuyOff;
    public GameObject[] BtnXacNhan;
    /// <summary>
    /// Set by confirm and cleared by the next chip click. While it is true, Btn_HuyCUoc does
    /// nothing.
    /// </summary>
    bool CheckXacNhan = false;
    /// <summary>
    /// Set by a chip click, so AniImage uses its short delay and short loop. ShowResult clears it
    /// so the result blink uses the long ones.
    /// </summary>
    bool checkDatCuoc = false;
    public GameObject DatTai;
    public GameObject DatXIu;
    /// <summary>
    /// Player's confirmed bet this round, from the server's "totalBet" or a state sync.
    /// </summary>
    double totalBet = 0;
    public Image TaiLogoIma;
    public Image XiuLogoIma;
    /// <summary>
    /// Applies a full state reply. The first sync after enable also resets the round, timer and
    /// history, and every sync refreshes the side totals, the bar and the player's bets.
    /// </summary>
    void LoadState(SFSObject pars)
    {
        countdownLoadState = 0;
        GAME_STATE_Cur = "Load State";
        if (checkOn == true)
        {
            ResetInfo();
        }
        // Outside PLAYING (the state this sync reports), all chip buttons are locked and both
        // confirm buttons are hidden.
        if ((GAME_STATE)pars.GetInt("gameState") != GAME_STATE.PLAYING)
        {
            if (soTienDatCuaTai > soTienDatCuaXiu)
            {
                SoTienTatCaBetTaiTxt.text = Commons.GetFriendlyNumber(soTienDatCuaXiu);
            }
            else
            {
                SoTienTatCaBetXiuTxt.text = Commons.GetFriendlyNumber(soTienDatCuaTai);
            }
            StartCoroutine(LoadBar_TaiXiuChange(LoadBar_TaiXiu, LoadBar_TaiXiu.fillAmount, .5f, 1, true));
            for (int i = 0; i < ListBtnCuoc.Length; i++)
            {
                ListBtnCuoc[i].interactable = false;
            }
            BtnXacNhan[0].SetActive(false);
            BtnXacNhan[1].SetActive(false);
        }
        string mess = pars.GetUtfString("message");
        if (!pars.GetBool("statusMini"))
        {
            StartCoroutine(NotificationShowInstance.Init().ShowNoti(string.Empty, mess));
            return;
        }

        if (checkOn == true)
        {
            Debug.Log("check On");
            // "timeWaiting" sets the timer length when present. Without it, "timeRemain" is used
            // only if no length is known yet.
            if (pars.ContainsKey("timeWaiting"))
            {
                timeWait = pars.GetFloat("timeWaiting");
            }
            else
            {
                if (timeWait == 0)
                {
                    timeWait = pars.GetFloat("timeRemain");
                }
            }
            timeCountDown = pars.GetFloat("timeRemain");
            timeCountDownTemp = timeCountDown;
            // Keeps the previous history when the reply has none, and falls back to an empty list
            // so the loops below never see null.
            if (pars.ContainsKey("MiniTaiXiuHistory"))
            {
                lsHistory = pars.GetIntArray("MiniTaiXiuHistory").ToList();
            }
            if (lsHistory == null)
            {
                lsHistory = new List<int>();
            }

            SoTienTatCaBetXiuTxt.text = "0";
            SoTienTatCaBetTaiTxt.text = "0";
            TongSoUserTaiTxt.text = "0";
            TongSoUserXiuTxt.text = "0";
            int start = 0;
            int dem = 0;
            if (lsHistory != null)
            {
                // Draws at most the last 20 results into ListHistory. With 25 entries, start = 5,
                // so entries 5..24 fill slots 0..19.
                if (lsHistory.Count > 20)
                {
                    start = lsHistory.Count - 20;
                }
                for (int i = start; i < lsHistory.Count; i++)
                {
                    ListHistory[dem].gameObject.SetActive(true);
                    if (lsHistory[i] > 10)
                    {
                        ListHistory[dem].sprite = taiImage;
                        ListHistory[dem].color = new Color(1, 1, 1, 1);
                    }
                    else
                    {
                        ListHistory[dem].color = new Color(1, 1, 1, 1);
                        ListHistory[dem].sprite = xiuImage;
                    }
                    dem++;
                }
                start = 0;
                dem = 0;
                int tai = 0;
                int xiu = 0;
                // Same window sized to listLichSuShow, with a count of each side shown in the two
                // labels. Example: sums 12, 8, 15 give Tai 2 and Xiu 1.
                if (lsHistory.Count > listLichSuShow.Count)
                {
                    start = lsHistory.Count - listLichSuShow.Count;
                }
                for (int i = start; i < lsHistory.Count; i++)
                {
                    listLichSuShow[dem].gameObject.SetActive(true);
                    if (lsHistory[i] > 10)
                    {
                        listLichSuShow[dem].sprite = taiImage;
                        tai++;
                    }
                    else
                    {
                        listLichSuShow[dem].sprite = xiuImage;
                        xiu++;
                    }
                    dem++;
                }
                lichSuTaiTxt.text = tai.ToString();
                lichSuXiuTxt.text = xiu.ToString();
            }

            // Later syncs in this activation skip the reset and history rebuild, until OnEnable
            // sets checkOn again.
            checkOn = false;
        }
        if (pars.ContainsKey("dsMucCuoc"))
        {
            ListMucCuoc = new List<double>();
            List<int> temp = pars.GetIntArray("dsMucCuoc").ToList();
            // Reads the first 7 entries, one per chip button, and relabels each button.
            for (int i = 0; i < 7; i++)
            {
                ListMucCuoc.Add(temp[i]);
                ListBtnCuoc[i].GetComponentInChildren<Text>().text = Commons.GetFriendlyNumber(temp[i]);
            }
        }

        int taiTotalUser = pars.GetInt("taiTotalUser");
        int xiuTotalUser = pars.GetInt("xiuTotalUser");
        soTienDatCuaTai = pars.GetDouble("taiTotalCash");
        soTienDatCuaXiu = pars.GetDouble("xiuTotalCash");
        // Both totals zero sets the bar straight to 0.5, so the ratio below never divides zero by
        // zero.
        if (soTienDatCuaTai == 0 && soTienDatCuaXiu == 0)
        {
            LoadBar_TaiXiu.fillAmount = .5f;
        }
        else
        {
            if (CheckActive)
            {
                // Bar target is Xiu's share of the pot. Example: Tai 3000, Xiu 1000 gives 1000 /
                // 4000 = 0.25.
                StartCoroutine(LoadBar_TaiXiuChange(LoadBar_TaiXiu, LoadBar_TaiXiu.fillAmount, (float)(soTienDatCuaXiu / (soTienDatCuaTai + soTienDatCuaXiu)), 1, true));
            }
        }
        if (CheckActive)
        {
            // double.Parse throws on an empty string, so empty labels are set to "0" before the
            // count-up starts from them.
            if (string.IsNullOrEmpty(SoTienTatCaBetTaiTxt.text))
            {
                SoTienTatCaBetTaiTxt.text = "0";
            }
            if (string.IsNullOrEmpty(SoTienTatCaBetXiuTxt.text))
            {
                SoTienTatCaBetXiuTxt.text = "0";
            }
            if (string.IsNullOrEmpty(TongSoUserTaiTxt.text))
            {
                TongSoUserTaiTxt.text = "0";
            }
            if (string.IsNullOrEmpty(TongSoUserXiuTxt.text))
            {
                TongSoUserXiuTxt.text = "0";
            }
            StartCoroutine(Commons.CurrencyChange(SoTienTatCaBetTaiTxt, double.Parse(SoTienTatCaBetTaiTxt.text), soTienDatCuaTai, 0.5f, true));
            StartCoroutine(Commons.CurrencyChange(SoTienTatCaBetXiuTxt, double.Parse(SoTienTatCaBetXiuTxt.text), soTienDatCuaXiu, 0.5f, true));
            StartCoroutine(Commons.CurrencyChange(TongSoUserTaiTxt, double.Parse(TongSoUserTaiTxt.text), taiTotalUser, 0.5f, true));
            StartCoroutine(Commons.CurrencyChange(TongSoUserXiuTxt, double.Parse(TongSoUserXiuTxt.text), xiuTotalUser, 0.5f, true));
        }
        // Player's own bets from the server. A positive Tai bet selects side 1 and sets totalBet.
        // A positive Xiu bet, checked after, overrides it with side 2.
        if (pars.ContainsKey("taiBetCash"))
        {
            soTienDatCuaTaiOwner = pars.GetDouble("taiBetCash");
            soTienDatCuaXiuOwner = pars.GetDouble("xiuBetCash");
            if (soTienDatCuaTaiOwner > 0)
            {
                soTienUserDatCuaTemp = soTienDatCuaTaiOwner;
                checkCuocIndex = 1;
                totalBet = soTienDatCuaTaiOwner;
            }
            // The label is written only when the server amount matches what this client shows.
            // When the Tai bet is zero and nothing is pending, both are 0 and the label shows "0".
            if (soTienDatCuaTaiOwner == soTienUserDatCuaTemp)
            {
                SoTienUserBetTaiTxt.text = Commons.GetFriendlyNumber(soTienDatCuaTaiOwner);
            }

        }

        if (pars.ContainsKey("xiuBetCash"))
        {
            soTienDatCuaXiuOwner = pars.GetDouble("xiuBetCash");
            if (soTienDatCuaXiuOwner > 0)
            {

                soTienUserDatCuaTemp = soTienDatCuaXiuOwner;
                checkCuocIndex = 2;
                totalBet = soTienDatCuaXiuOwner;
            }
            if (soTienDatCuaXiuOwner == soTienUserDatCuaTemp)
            {
                SoTienUserBetXiuTxt.text = Commons.GetFriendlyNumber(soTienDatCuaXiuOwner);
            }

        }
        // With a confirmed bet, both side buttons are hidden, so the player cannot pick the other
        // side this round.
        if (totalBet > 0)
        {
            btnCuocTai.gameObject.SetActive(false);
            btnCuocXiu.gameObject.SetActive(false);
        }
        timeCountDown = pars.GetFloat("timeRemain");
        float timeRemain = 0;

        if (timeCountDown <= 0)
        {
            Debug.Log(soTienDatCuaTai);
            Debug.Log(soTienDatCuaXiu);

        }

        // The server's phase, which confirm checks for PLAYING before it sends a bet.
        gameState = (GAME_STATE)pars.GetInt("gameState");
    }
    /// <summary>
    /// Clears all per-round state and re-enables the chips and side buttons; ListBtnCuoc[7] waits
    /// for a chip.
    /// </summary>
    void ResetInfo()
    {
        // All 7 chips return to the unselected sprite.
        for (int i = 0; i < 7; i++)
        {
            ListBtnCuoc[i].GetComponent<Image>().sprite = btnCuoc_off;
        }
        for (int i = 0; i < 7; i++)
        {
            ListBtnCuoc[i].interactable = true;
        }
        ListBtnCuoc[7].interactable = false;
        TaiLogoIma.transform.localScale = new Vector3(1, 1, 1);
        TaiLogoIma.color = new Color(1, 1, 1, 1);
        XiuLogoIma.transform.localScale = new Vector3(1, 1, 1);
        XiuLogoIma.color = new Color(1, 1, 1, 1);
        soTienUserDatCuaTemp = 0;
        BtnXacNhan[0].SetActive(false);
        BtnXacNhan[1].SetActive(false);
        mucCuoc = 0;
        totalBet = 0;
        checkCuocIndex = 0;
        btnCuocTai.gameObject.SetActive(true);
        btnCuocXiu.gameObject.SetActive(true);
        SoTienTatCaBetTaiTxt.text = "0";
        SoTienTatCaBetXiuTxt.text = "0";
        TongSoUserTaiTxt.text = "0";
        TongSoUserXiuTxt.text = "0";
        SoTienUserBetTaiTxt.text = "0";
        SoTienUserBetXiuTxt.text = "0";
        soTienDatCuaTaiOwner = 0;
        soTienDatCuaXiuOwner = 0;
        mucCuoc = 0;
        TimeDown.gameObject.SetActive(true);
        DiceAnimation.SetActive(false);
    }
    public Animator[] ScoreAnimation;
    public GameObject DiceAnimation;
    /// <summary>
    /// Handles the round-start reply: clears the round, sets every die animator to "Idle", and
    /// restarts the timer from "timeRemain".
    /// </summary>
    void GameStart(SFSObject pars)
    {
        ResetInfo();
        GAME_STATE_Cur = "GameStart";
        // Resets every die animator, not only the ones used by the last result.
        for (int i = 0; i < ScoreAnimation.Length; i++)
        {
            scoreState = SCORE_STATE.Idle;
            ScoreAnimation[i].Play(scoreState.ToString());
        }
        string mess = pars.GetUtfString("message");


        double mucCuocMax = pars.GetDouble("mucCuocMax");
        timeCountDown = pars.GetFloat("timeRemain");
        timeCountDownTemp = timeCountDown;
        gameState = (GAME_STATE)pars.GetInt("gameState");
        Debug.Log(mess);
        Debug.Log("game state : " + gameState);
        Debug.Log("time count down from : " + timeCountDown);
    }
    public Button[] ListBtnCuoc;

    // mục cược (100tr, 1tỷ, ....)
    public void SetMucCuoc()
    {
        // Sends one bet with the amount chosen in betPanel and the current side, without using the
        // chip total or the confirm button.
        mucCuoc = betPanel.SelectedValue;
        if (sfs != null)
        {
            ISFSObject data = SFSObject.NewInstance();
            data.PutDouble("mucCuoc", mucCuoc);
            data.PutInt("kieuCuoc", checkCuocIndex);
            data.PutUtfString("miniGame", "taiXiu");
            data.PutUtfString("cmd", "MINI_TAI_XIU_DAT_CUOC");
            sfs.Send(new ExtensionRequest("MINI_TAI_XIU_DAT_CUOC", data));
            // Disables the opposite side's button. Any value other than 1, including 0, disables
            // the Tai button.
            if (checkCuocIndex == 1)
            {
                btnCuocXiu.interactable = false;
            }
            else
            {
                btnCuocTai.interactable = false;
            }
        }
    }
    // nút đánh cược TAI XỈU
    public void Btn_Cuoc_Tai_Xiu(int index)
    {
        // Switching sides drops the pending amount on the side being left and shows that side's
        // button again, so pending chips never carry across sides.
        if (checkCuocIndex == 1 && index == 2)
        {
            BtnXacNhan[checkCuocIndex - 1].SetActive(false);
            btnCuocTai.gameObject.SetActive(true);
            SoTienUserBetTaiTxt.text = "0";
            soTienUserDatCuaTemp = 0;
            mucCuoc = 0;
        }
        else
        {
            if (checkCuocIndex == 2 && index == 1)
            {
                BtnXacNhan[checkCuocIndex - 1].SetActive(false);
                btnCuocXiu.gameObject.SetActive(true);
                SoTienUserBetXiuTxt.text = "0";
                soTienUserDatCuaTemp = 0;
                mucCuoc = 0;
            }
        }
        // Overwritten even when the request is the same side as before.
        checkCuocIndex = index;

        TaiLogoIma.color = new Color(1, 1, 1, 1);
        XiuLogoIma.color = new Color(1, 1, 1, 1);
        // Stops the "pick a side" blink started from DatCuoc_OnClick, after the logo colours are
        // set back to white.
        StopCoroutine(DatTaiIE);
        StopCoroutine(DatXiuIE);
        Debug.Log(" DatCuoc ______" + checkCuocIndex);
        // Hides the chosen side's button. Any index other than 1 hides the Xiu button.
        if (checkCuocIndex == 1)
        {
            btnCuocTai.gameObject.SetActive(false);
        }
        else
        {
            btnCuocXiu.gameObject.SetActive(false);
        }
    }
    // nút xác nhận
    public void btn_XacNhanOnClick()
    {
        // Hides both confirm buttons and the ListBtnCuoc[7] button before sending, so one click
        // sends only once.
        BtnXacNhan[0].SetActive(false);
        BtnXacNhan[1].SetActive(false);
        ListBtnCuoc[7].interactable = false;
        CheckXacNhan = true;
        // The pending total goes out as one request only while the phase is PLAYING. mucCuoc is
        // cleared either way, so a confirm outside PLAYING drops the pending chips.
        if (gameState == GAME_STATE.PLAYING && sfs != null)
        {
            Debug.Log(mucCuoc);
            ISFSObject data = SFSObject.NewInstance();
            data.PutDouble("mucCuoc", mucCuoc);
            data.PutInt("kieuCuoc", checkCuocIndex);
            data.PutUtfString("miniGame", "taiXiu");
            data.PutUtfString("cmd", "MINI_TAI_XIU_DAT_CUOC");
            sfs.Send(new ExtensionRequest("MINI_TAI_XIU_DAT_CUOC", data));
            btnCuocTai.gameObject.SetActive(false);
            btnCuocXiu.gameObject.SetActive(false);
        }
        mucCuoc = 0;
    }
    // nút hủy
    public void Btn_HuyCUoc()
    {
        if (!CheckXacNhan)
        {
            BtnXacNhan[0].SetActive(false);
            BtnXacNhan[1].SetActive(false);
            ListBtnCuoc[7].interactable = false;
            mucCuoc = 0;
            // Reverts the player's label to the confirmed bet only, so pending chips are dropped
            // while bets the server already accepted stay.
            soTienUserDatCuaTemp = totalBet;
            if (checkCuocIndex == 1)
            {
                StartCoroutine(Commons.CurrencyChange(SoTienUserBetTaiTxt, double.Parse(SoTienUserBetTaiTxt.text), totalBet, 0.5f, true));
            }
            else
            {
                if (checkCuocIndex == 2)
                {
                    StartCoroutine(Commons.CurrencyChange(SoTienUserBetXiuTxt, double.Parse(SoTienUserBetXiuTxt.text), totalBet, 0.5f, true));
                }
            }
            // With nothing confirmed, the side choice is cleared too and both side buttons come
            // back.
            if (totalBet == 0)
            {
                checkCuocIndex = 0;
                btnCuocTai.gameObject.SetActive(true);
                btnCuocXiu.gameObject.SetActive(true);
            }
            Debug.Log("Huy cuoc total " + totalBet);
        }
    }

    //Nút Đặt Cược
    public void DatCuoc_OnClick(int index)
    {
        checkDatCuoc = true;
        // No side picked yet: both logos blink on fresh iterators to prompt a choice, and the chip
        // adds nothing.
        if (checkCuocIndex == 0)
        {
            Debug.Log("Chua Dat cua tai xiu");
            DatTaiIE = AniImage(TaiLogoIma);
            DatXiuIE = AniImage(XiuLogoIma);
            StartCoroutine(DatTaiIE);
            StartCoroutine(DatXiuIE);
            return;
        }
        else
        {
            TaiLogoIma.transform.localScale = new Vector3(1, 1, 1);
            TaiLogoIma.color = new Color(1, 1, 1, 1);
            XiuLogoIma.transform.localScale = new Vector3(1, 1, 1);
            XiuLogoIma.color = new Color(1, 1, 1, 1);
        }
        // Shows the confirm button for the chosen side and enables ListBtnCuoc[7]. CheckXacNhan is
        // cleared so cancel works again.
        BtnXacNhan[checkCuocIndex - 1].SetActive(true);
        ListBtnCuoc[7].interactable = true;
        CheckXacNhan = false;
        //Tinh Tong so tien da dat Cuoc

        mucCuoc += ListMucCuoc[index];
        // Pending chips are capped at the balance. With balance 400 and chips 100 + 500, mucCuoc
        // becomes 400 and the label shows 400 + totalBet. Otherwise the chip value is simply added
        // to the label amount.
        if (StaticData.baseUser.balances.RUB < mucCuoc)
        {
            mucCuoc = StaticData.baseUser.balances.RUB;
            soTienUserDatCuaTemp = mucCuoc + totalBet;
        }
        else
        {
            soTienUserDatCuaTemp += ListMucCuoc[index];
        }
        if (checkCuocIndex == 1)
        {
            StartCoroutine(Commons.CurrencyChange(SoTienUserBetTaiTxt, double.Parse(SoTienUserBetTaiTxt.text), soTienUserDatCuaTemp, 0.5f, true));
            Debug.Log(mucCuoc);
        }
        else
        {
            StartCoroutine(Commons.CurrencyChange(SoTienUserBetXiuTxt, double.Parse(SoTienUserBetXiuTxt.text), soTienUserDatCuaTemp, 0.5f, true));
        }
        // Only the last chip clicked keeps the "on" sprite.
        ListBtnCuoc[index].GetComponent<Image>().sprite = btnCuoc_on;
        for (int i = 0; i < 7; i++)
        {
            if (i != index)
            {
                ListBtnCuoc[i].GetComponent<Image>().sprite = btnCuoc_off;
            }
        }
    }
    /// <summary>
    /// Handles the server's bet reply. The server's running "totalBet" replaces the local one and
    /// is shown on the side named by "kieuCuoc", where any value other than TAI goes to the Xiu
    /// label.
    /// </summary>
    void KqDatCuoc(SFSObject pars)
    {
        Debug.Log("Ket Qua Dat Cuoc");
        DAT_CUA kieuCuoc = (DAT_CUA)pars.GetInt("kieuCuoc");
        if (pars.ContainsKey("mucCuoc"))
        {
            double mucCuoc = pars.GetDouble("mucCuoc");
        }
        if (pars.ContainsKey("totalBet"))
        {
            totalBet = pars.GetDouble("totalBet");
            Debug.Log(totalBet);
            if (kieuCuoc == DAT_CUA.TAI)
            {
                SoTienUserBetTaiTxt.text = Commons.GetFriendlyNumber(totalBet);
            }
            else
            {
                SoTienUserBetXiuTxt.text = Commons.GetFriendlyNumber(totalBet);
            }
        }
    }
    /// <summary>
    /// Handles the server's lock step. Betting is closed for the rest of the phase, with the same
    /// equal-totals display as the countdown's last 0.3 s, and the timer and phase are reset from
    /// the reply.
    /// </summary>
    void CanCua(SFSObject pars)
    {
        countdownLoadState = 0;
        if (soTienDatCuaTai > soTienDatCuaXiu)
        {
            SoTienTatCaBetTaiTxt.text = Commons.GetFriendlyNumber(soTienDatCuaXiu);
        }
        else
        {
            SoTienTatCaBetXiuTxt.text = Commons.GetFriendlyNumber(soTienDatCuaTai);
        }
        // When pending chips were never confirmed, the player's label drops back to the confirmed
        // totalBet.
        if (checkCuocIndex == 1)
        {
            if (totalBet < soTienUserDatCuaTemp)
            {
                SoTienUserBetTaiTxt.text = Commons.GetFriendlyNumber(totalBet);
            }
        }
        else
        {
            if (totalBet < soTienUserDatCuaTemp)
            {
                SoTienUserBetXiuTxt.text = Commons.GetFriendlyNumber(totalBet);
            }
        }
        StartCoroutine(LoadBar_TaiXiuChange(LoadBar_TaiXiu, LoadBar_TaiXiu.fillAmount, .5f, 1, true));
        // Covers every button in ListBtnCuoc, including the one at index 7. Only ResetInfo enables
        // them again.
        for (int i = 0; i < ListBtnCuoc.Length; i++)
        {
            ListBtnCuoc[i].interactable = false;
        }
        BtnXacNhan[0].SetActive(false);
        BtnXacNhan[1].SetActive(false);
        string mess = pars.GetUtfString("message");
        timeCountDown = pars.GetFloat("timeRemain");
        timeCountDownTemp = timeCountDown;
        gameState = (GAME_STATE)pars.GetInt("gameState");
        Debug.Log(mess);

    }
    /// <summary>
    /// Shows the server's "totalBet" on the side given by "kieuCuoc". The value goes into a local
    /// variable, so the totalBet field is unchanged. A zero total first sets both labels to "0".
    /// </summary>
    void TraTienCanCua(SFSObject pars)
    {
        Debug.Log("tra Tien Can Cua");
        double totalBet = pars.GetDouble("totalBet");
        Debug.Log(totalBet);
        DAT_CUA kieuCuoc = (DAT_CUA)pars.GetInt("kieuCuoc");
        Debug.Log(kieuCuoc);
        if (totalBet == 0)
        {
            SoTienUserBetTaiTxt.text = "0";
            SoTienUserBetXiuTxt.text = "0";
        }
        if (kieuCuoc == DAT_CUA.TAI)
        {
            SoTienUserBetTaiTxt.text = Commons.GetFriendlyNumber(totalBet);
        }
        else
        {
            SoTienUserBetXiuTxt.text = Commons.GetFriendlyNumber(totalBet);
        }
    }
    /// <summary>
    /// Handles the round result. It swaps the timer for the dice animation, plays one animator per
    /// die, blinks the winning logo, updates the history after a delay, and floats up the player's
    /// winnings.
    /// </summary>
    void ShowResult(SFSObject pars)
    {
        countdownLoadState = 0;
        checkDatCuoc = false;
        GAME_STATE_Cur = "Show ket qua";
        TimeDown.gameObject.SetActive(false);
        DiceAnimation.SetActive(true);
        Debug.Log("Show Ket Qua");
        string mess = pars.GetUtfString("message");
        if (!pars.GetBool("statusMini"))
        {
            return;
        }
        lsHistory = pars.GetIntArray("MiniTaiXiuHistory").ToList();
        DAT_CUA kieuCuoc = (DAT_CUA)pars.GetInt("kieuCuoc");
        Debug.Log(kieuCuoc);
        List<int> diceList = pars.GetIntArray("MiniTaiXiuDices").ToList();
        string dices = string.Empty;
        int result = 0;
        // Sums the dice and plays "DiceN" on the matching animator. Values outside 1..6 still
        // count in the sum but leave that die's animator unchanged.
        for (int i = 0; i < diceList.Count; i++)
        {

            result += diceList[i];
            if (diceList[i] == 1)
            {
                scoreState = SCORE_STATE.Dice1;
                ScoreAnimation[i].Play(scoreState.ToString());
            }
            else
            {
                if (diceList[i] == 2)
                {
                    scoreState = SCORE_STATE.Dice2;
                    ScoreAnimation[i].Play(scoreState.ToString());
                }
                else
                {
                    if (diceList[i] == 3)
                    {
                        scoreState = SCORE_STATE.Dice3;
                        ScoreAnimation[i].Play(scoreState.ToString());
                    }
                    else
                    {
                        if (diceList[i] == 4)
                        {
                            scoreState = SCORE_STATE.Dice4;
                            ScoreAnimation[i].Play(scoreState.ToString());
                        }
                        else
                        {
                            if (diceList[i] == 5)
                            {
                                scoreState = SCORE_STATE.Dice5;
                                ScoreAnimation[i].Play(scoreState.ToString());
                            }
                            else
                            {
                                if (diceList[i] == 6)
                                {
                                    scoreState = SCORE_STATE.Dice6;
                                    ScoreAnimation[i].Play(scoreState.ToString());
                                }
                            }
                        }
                    }
                }
            }
            dices = dices + string.Format("{0}, ", diceList[i]);
        }
        // Unity cannot start a coroutine on an inactive GameObject, so the history update is
        // skipped while the panel is hidden.
        if (gameObject.activeSelf)
        {
            StartCoroutine(LoadListLichSu());
        }
        if (CheckActive)
        {
            // Sum above 10 is Tai: 4 + 5 + 2 = 11 blinks Tai, and 3 + 3 + 4 = 10 blinks Xiu.
            // Coroutines are added to listCo so OnDisable can stop them.
            if (result > 10)
            {
                mess = "TÀI";
                IEnumerator TaiReturn = AniImage(TaiLogoIma);
                StartCoroutine(TaiReturn);
                listCo.Add(TaiReturn);
            }
            else
            {
                mess = "XỈU";
                IEnumerator XiuReturn = AniImage(XiuLogoIma);
                StartCoroutine(XiuReturn);
                listCo.Add(XiuReturn);
            }
            cashReceiv = pars.GetDouble("userCashAffect");
            double cash = pars.GetDouble("cash");
            double userCash = pars.GetDouble("userCash");
            // The winnings popup appears only for a positive "userCashAffect".
            if (cashReceiv > 0)
            {
                IEnumerator setCash = SetCoinReceived();
                StartCoroutine(setCash);
                listCo.Add(setCash);
            }
        }
    }
    //Load lại danh sách lịch sử
    IEnumerator LoadListLichSu()
    {
        // Waits 2.2 s after the result before redrawing, then fills the two history strips the
        // same way LoadState does.
        yield return new WaitForSeconds(2.2f);
        int start = 0;
        int dem = 0;
        if (lsHistory != null)
        {
            if (lsHistory.Count > 20)
            {
                start = lsHistory.Count - 20;
            }
            for (int i = start; i < lsHistory.Count; i++)
            {
                ListHistory[dem].gameObject.SetActive(true);
                if (lsHistory[i] > 10)
                {
                    ListHistory[dem].sprite = taiImage;
                    ListHistory[dem].color = new Color(1, 1, 1, 1);
                }
                else
                {
                    ListHistory[dem].color = new Color(1, 1, 1, 1);
                    ListHistory[dem].sprite = xiuImage;
                }
                dem++;
            }
            start = 0;
            dem = 0;
            int tai = 0;
            int xiu = 0;
            if (lsHistory.Count > listLichSuShow.Count)
            {
                start = lsHistory.Count - listLichSuShow.Count;
            }
            for (int i = start; i < lsHistory.Count; i++)
            {
                listLichSuShow[dem].gameObject.SetActive(true);
                if (lsHistory[i] > 10)
                {
                    listLichSuShow[dem].sprite = taiImage;
                    tai++;
                }
                else
                {
                    listLichSuShow[dem].sprite = xiuImage;
                    xiu++;
                }
                dem++;
            }
            lichSuTaiTxt.text = tai.ToString();
            lichSuXiuTxt.text = xiu.ToString();
        }
    }

    /// <summary>
    /// Moves the fill linearly from orgNum to desNum over timePlay seconds. Going from 0.2 to 0.5
    /// over 1 s gives 0.35 after 0.5 s. It ends when the fraction reaches 1.
    /// </summary>
    public static IEnumerator LoadBar_TaiXiuChange(Image loadBar, float orgNum, float desNum, float timePlay, bool DisplayZero)
    {
        // Static, so the bar update runs on whichever MonoBehaviour starts it. A timePlay of 0
        // gives an infinite fraction, which is clamped to 1, so the bar jumps straight to desNum.
        float timeSinceStarted = 0f;
        while (true)
        {
            timeSinceStarted += Time.deltaTime;
            float fracJourney = timeSinceStarted / timePlay;
            if (fracJourney > 1) fracJourney = 1;
            float curNum = (desNum - orgNum) * fracJourney + orgNum;
            loadBar.fillAmount = curNum;
            if (fracJourney >= 1)
                yield break;
            yield return null;
        }
    }
    #endregion
    public void Btn_Close(GameObject go)
    {
        // Besides hiding the given panel, this clears the HUD's mini-game flag and sets
        // HUDManager's scale back to 1.
        HUDCanvas.Instance.isDisplayMiniGame = false;
        HUDManager.transform.localScale = new Vector3(1, 1, 1);
        go.SetActive(false);
    }
    double cashReceiv = 0;

    #region Animation
    /// <summary>
    /// After 1.5 s, shows the winnings and floats the label up 20 units while its alpha goes from 1
    /// to 0.3. t reaches 1.5 but Mathf.Lerp clamps at 1, so the label holds at the top for the last
    /// half second before it is hidden and moved back.
    /// </summary>
    IEnumerator SetCoinReceived()
    {
        yield return new WaitForSeconds(1.5f);
        float duration = 1f;
        float UpPixel = 20f;
        if (cashReceiv > 0)
        {
            coinReceived.text = Commons.GetFriendlyNumber(cashReceiv);
        }
        else
        {
            coinReceived.text = Commons.GetFriendlyNumber(cashReceiv);
        }
        coinReceived.gameObject.SetActive(true);
        float x = coinReceived.transform.localPosition.x;
        float y = coinReceived.transform.localPosition.y;
        float z = coinReceived.transform.localPosition.z;
        float newY = y + UpPixel;

        for (float t = 0; t < 1.5f;)
        {
            Color newColor = new Color(1, 1, 1, Mathf.Lerp(1f, .3f, t));
            Vector3 newPos = new Vector3(x, Mathf.Lerp(y, newY, t), z);
            coinReceived.color = newColor;
            coinReceived.transform.localPosition = newPos;
            yield return null;
            t += Time.deltaTime / duration;

        }
        coinReceived.gameObject.SetActive(false);
        coinReceived.transform.localPosition = new Vector3(x, y, z);
        isShowCashAnim = false;
    }
    /// <summary>
    /// Pulses a logo red and larger, then white and normal, every 0.2 s. t grows by one frame's
    /// deltaTime per pulse, so at 60 fps the slow loop (0.15) gives about 9 pulses and the fast
    /// loop (0.06) about 4. With t at most 0.15, the peak scale is about 1.03.
    /// </summary>
    IEnumerator AniImage(Image TaiXiu)
    {
        Debug.Log("ani logo");
        float timeTemp;

        if (checkDatCuoc)
        {
            timeTemp = 0.06f;
            yield return new WaitForSeconds(0.3f);
        }
        else
        {
            timeTemp = 0.15f;
            yield return new WaitForSeconds(1.5f);
        }

        float duration = 1f;
        for (float t = 0; t < timeTemp;)
        {
            Vector3 newScale = new Vector3(Mathf.Lerp(1, 1.2f, t), Mathf.Lerp(1, 1.2f, t), 0);
            TaiXiu.transform.localScale = newScale;
            TaiXiu.color = new Color(1, 0, 0, 1);
            yield return new WaitForSeconds(.1f);
            newScale = new Vector3(Mathf.Lerp(1.2f, 1, t), Mathf.Lerp(1.2f, 1, t), 0);
            TaiXiu.transform.localScale = newScale;
            TaiXiu.color = new Color(1, 1, 1, 1);
            yield return new WaitForSeconds(.1f);
            t += Time.deltaTime / duration;
        }
        TaiXiu.transform.localScale = new Vector3(1, 1, 1);
        TaiXiu.color = new Color(1, 1, 1, 1);
        // Clears checkDatCuoc so later blinks use the slow timing unless a chip click sets it
        // again.
        checkDatCuoc = false;
    }

    #endregion

    public void Btn_Close_XepHang(GameObject go)
    {
        go.SetActive(false);
    }
    #region RankListControl
    float leftBorder;
    float rightBorder;
    float topBorder;
    float botBorder;

    public void OnPointerDown()
    {

        // SetAsLastSibling makes the panel draw above its siblings, and the stored offset keeps
        // the grab point under the pointer while dragging.
        gameObject.transform.SetAsLastSibling();
        float sx = Input.mousePosition.x;
        float sy = Input.mousePosition.y;
        offsetX = transform.position.x - sx;
        offsetY = transform.position.y - sy;
    }
    float offsetX;
    float offsetY;
    public void Panel_OnDrag()
    {
        float x = Input.mousePosition.x;
        float y = Input.mousePosition.y;
        // Moves the panel to the pointer plus the offset saved in OnPointerDown. Without
        // OnPointerDown first, both offsets are 0 and the panel's position jumps to the pointer.
        transform.position = new Vector2(x + offsetX, y + offsetY);
    }
    #endregion
    #region Guide
    public void GuideOnClick()
    {
        Guide.SetActive(true);
    }
    public void CloseGuide()
    {
        Guide.SetActive(false);
    }
    #endregion
    public GameObject ThongKeTaiXiu;
    public GameObject LichSuNguoiCHoiTaiXiu;
    public void btn_ThongKeTaiXiu()
    {
        ThongKeTaiXiu.SetActive(true);
    }
    public void Btn_Close_ThongkeTaiXiu()
    {
        ThongKeTaiXiu.SetActive(false);
    }
    public void btn_LichSUTaiXiu()
    {
        LichSuNguoiCHoiTaiXiu.SetActive(true);
    }
    public void Btn_Close_LSTaiXiu()
    {
        LichSuNguoiCHoiTaiXiu.SetActive(false);
    }
    #region RankList
    public Transform panelTopUser;
    public GameObject itemTopUser;
    public GameObject TopUserTaiXiu;
    public List<GameObject> lsXepHang = new List<GameObject>();
    /// <summary>
    /// Destroys earlier rows and asks the HTTP API for the top 20 winners. Each entry in the JSON
    /// "data" list becomes one ItemTopUser row under panelTopUser.
    /// </summary>
    public void LoadTopUser()
    {
        if (lsXepHang.Count > 0)
        {
            for (int i = 0; i < lsXepHang.Count; i++)
            {
                Destroy(lsXepHang[i]);
            }
        }
        TopUserTaiXiu.SetActive(true);
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("gameType", "SLOT_TaiXiuMini");
        int size = 20;
        data.Add("size", size.ToString());
        StartCoroutine(Commons.GetDataAPI(Commons.URLEndpoint.Blaze, "leader-board/get-top-slot-winners", data, (UnityWebRequest www) =>
        {
            if (www.error == null)
            {
                Debug.Log("top user" + www.downloadHandler.text);
                IDictionary parsed = (IDictionary)Json.Deserialize(www.downloadHandler.text);
                IList top = (IList)parsed["data"];
                Debug.Log("Number Top User: " + top.Count);
                for (int i = 0; i < top.Count; i++)
                {
                    IDictionary item = (IDictionary)top[i];
                    GameObject go = Instantiate(itemTopUser, transform.position, Quaternion.identity);
                    go.transform.SetParent(panelTopUser, false);
                    string username = item["username"].ToString();
                    string bet = item["betAmt"].ToString();
                    string win = item["wonAmt"].ToString();
                    // bool.TryParse leaves isJackpot false for any text other than true/false.
                    string check = item["isJackpot"].ToString();
                    bool isJackpot = false;
                    bool.TryParse(check, out isJackpot);
                    // "time" is milliseconds since 1970-01-01, turned into local time and shown as
                    // time over date.
                    double time = double.Parse(item["time"].ToString());
                    Debug.Log(check);
                    DateTime init = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                    DateTime date = init.AddMilliseconds(time).ToLocalTime();
                    go.GetComponent<ItemTopUser>().SetItemTopUser(date.ToString("HH:mm:ss\ndd-MM-yyyy"), username, bet, win, isJackpot);
                    lsXepHang.Add(go);
                }
            }
            else
            {
                // Any request error shows a connection-failure dialog and adds no rows.
                ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!", null, null, null, null);
            }
        }));
    }
    /// <summary>
    /// Destroys all row objects and empties the list, so a later LoadTopUser does not destroy them
    /// twice.
    /// </summary>
    public void ResetState()
    {
        for (int i = 0; i < lsXepHang.Count; i++)
        {
            Destroy(lsXepHang[i]);
        }
        lsXepHang.Clear();
    }
    /// <summary>
    /// Treats the string as milliseconds since 1970-01-01. The result has unspecified DateTimeKind
    /// and, unlike the rows in LoadTopUser, is not converted to local time.
    /// </summary>
    public static DateTime ConvertUnixTimeStamp(string unixTimeStamp)
    {
        DateTime unixStart = new System.DateTime(1970, 1, 1);
        return unixStart.AddMilliseconds(Convert.ToDouble(unixTimeStamp));

    }
    #endregion

    public GameObject HUDManager;
    #region Action
    /// <summary>
    /// GAME_STATE_Cur is a text label of the last handler that ran. countdownLoadState counts
    /// seconds since the last resync trigger and is checked against 4 in FixedUpdate.
    /// </summary>
    public string GAME_STATE_Cur = ""; float countdownLoadState = 0;
    /// <summary>
    /// Blink iterators for the two logos, replaced on each "pick a side" chip click and stopped
    /// when a side is chosen.
    /// </summary>
    IEnumerator DatTaiIE;
    IEnumerator DatXiuIE;
    #endregion
}
