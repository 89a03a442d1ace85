/*
 * Runs a mini poker slot panel over a shared SmartFox connection. It asks the server for the game
 * state and payout factors, sends spin requests, and draws the five cards the server returns.
 * ShowPopup subscribes ResponseReceived and calls GetState, which also captures the bet chosen in
 * PokerPriceButton; Quay and Quay_OnClick later send that captured bet. Replies are dispatched
 * inside FixedUpdate, which also watches the last card's spin animation to clear DangQuay and to
 * pop up the win stored by ShowResult. The panel also shows a payout table, a leaderboard loaded
 * over HTTP and an auto-spin loop, and it can be dragged with the pointer.
 */
using System.Collections;
using System.Collections.Generic;
using Scripts.Network;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI;
using Facebook.MiniJSON;
using System.Linq;
using TELRINIA.UI.Prefaps;
using UnityEngine.Networking;
using System;
using Syrevia;
using DG.Tweening;
using TELRINIA.Utility;

public class MiniPokerCardManager : MonoBehaviour
{
    public Sprite[] PokerCard;
    public MiniPokerCard[] cardNumber;
    /// <summary>
    /// Deck size. ShowResult folds card ids at or above it back into 0..51.
    /// </summary>
    private static int soLuongBai = 52;
    private int dem;
    private int[] randomGiaTri = new int[soLuongBai];
    private float SoTienHienTai = 1000000;
    public bool checkAutoSpin = false;
    public GameObject MsgChuaDatCuoc;
    public GameObject ThanhTich;
    public GameObject HuongDan;
    public GameObject checkAuto;
    /// <summary>
    /// True from a spin request until FixedUpdate sees the last card animation's time at 0. While
    /// it is true, Quay ignores clicks and PokerPriceButton refuses bet changes.
    /// </summary>
    public bool DangQuay = false;

    // Cac the bai
    private static int SlotBai = 5;
    private int[] GiaTriBai = new int[SlotBai];
    private int[] ChatBai = new int[SlotBai];
    /// <summary>
    /// Payout factors as strings, filled by LoadState from the server's info array.
    /// Btn_HuongDanOnclick reads index 0 as the high-card row, rising to index 9 as the
    /// straight-flush row.
    /// </summary>
    private List<string> listTraThuong = new List<string>();
    /// <summary>
    /// Leaderboard rows created by LoadThanhTich; they stay until ResetState destroys them.
    /// </summary>
    public List<GameObject> lsXepHang = new List<GameObject>();

    public GameObject XepHangUser;
    public GameObject XepHangPanel;
    	public GameObject HUDManager;
    public GameObject txtHDPoker;
    public GameObject txtHD3Cay;
    private SmartFox sfs;
    /// <summary>
    /// Bet captured by GetState from PokerPriceButton. Quay checks the balance against it and
    /// Quay_OnClick sends it, so a new bet only applies after GetState runs again.
    /// </summary>
    private double mucCuoc;
    public CardANimation[] CardAniQuay;
    /// <summary>
    /// Win of the latest spin. Quay zeroes it, ShowResult sets it, and FixedUpdate reads it to
    /// decide whether to show the coin popup.
    /// </summary>
    private double cashReceiv;
    public Text coinReceived;

    public Text HuTxt;
    // currency change variable
    bool isShowCashAnim;
    /// <summary>
    /// Pot value from the latest state or result reply.
    /// </summary>
    double jackpotBanker;
    /// <summary>
    /// The auto-spin enumerator. AutoBtn starts and stops this same instance, and AutoSpin swaps in
    /// a fresh one before ending, because a finished enumerator cannot run again.
    /// </summary>
    IEnumerator ie;
    public Animator ani;
    // clamp drag
    float leftBorder;
    float rightBorder;
    float topBorder;
    float botBorder;
    /// <summary>
    /// Cleared on each enable. LoadState sets it after loading the payout factors, so the factors
    /// are read once per enable.
    /// </summary>
    bool checkOn;
    public Text huongdanPoker;
    void Start()
    {
        // Seeded with "0" because LoadState and ShowResult parse this text as a double to get the
        // pot's starting value.
        HuTxt.text = "0";
        this.ie = AutoSpin();
        ShowPopup();
        // SetImageToCard looks up card sprites by name in this set.
        PokerCard = Resources.LoadAll<Sprite>("Sprites/quanbai");
        //Get rect
        RectTransform rectTran = (RectTransform)transform;

        //Calculate borders
        leftBorder = rectTran.rect.width / 2;
        // The borders are insets of half the panel's rect width or height from each screen edge.
        rightBorder = Screen.width - rectTran.rect.width / 2;
        topBorder = Screen.height - rectTran.rect.height / 2;
        botBorder = rectTran.rect.height / 2;
    }
    void OnDisable()
    {
        ani.Play("idle");
        // ShowPopup subscribes again when the popup is opened.
        if (sfs != null)
        {
            sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
        }
    }
    void OnEnable()
    {
        // Reset so the next good state reloads the payout factors, and no spin, auto-spin or coin
        // popup state carries over from before the panel was hidden.
        checkOn = false;
        isShowCashAnim = false;
        checkAuto.SetActive(false);
        coinReceived.gameObject.SetActive(false);
        checkAutoSpin = false;
        DangQuay = false;
    }
    public void ResetState()
    {
        // Destroys the leaderboard rows and empties the list, so the next LoadThanhTich fills an
        // empty panel.
        for (int i = 0; i < lsXepHang.Count; i++)
        {
            Destroy(lsXepHang[i]);
        }
        lsXepHang.Clear();
    }

    // SFS
    void FixedUpdate()
    {
        if (sfs != null)
        {
            // ProcessEvents dispatches queued SmartFox events, so ResponseReceived runs here,
            // during FixedUpdate.
            sfs.ProcessEvents();
        }
        if (!ConnectionManager.IsInitialized)
        {
            return;
        }
        // After a scene change the connection is fetched again and the listener re-added. Removing
        // it first keeps it from being registered twice.
        if (StaticData.CheckChangeScene)
        {
            sfs = ConnectionManager.Connection;
            sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
            sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
            StaticData.CheckChangeScene = false;
        }
        // The last card's animation drives the spin's end. Time 0 ends the spin; time 1 with a
        // positive win starts the coin popup once, and isShowCashAnim keeps it from restarting on
        // each later FixedUpdate.
        if (CardAniQuay[SlotBai - 1].time == 0)
        {
            DangQuay = false;
        }
        else if(CardAniQuay[SlotBai - 1].time == 1 && isShowCashAnim == false && cashReceiv > 0)
        {
            StartCoroutine(SetCoinReceived());
            isShowCashAnim = true;
        }
    }

    IEnumerator SetCoinReceived()
    {
        float duration = 1;
        float UpPixel = 20;
        
        Color c0 = new Color(0.05f,1,0.05f,1);
        Color c1 = new Color(0.05f,1,0.05f,0.3f);
        coinReceived.color = c0;
        coinReceived.text = "+" + Commons.GetFriendlyNumber(cashReceiv);
        coinReceived.gameObject.SetActive(true);
        float x = coinReceived.transform.localPosition.x;
        float y = coinReceived.transform.localPosition.y;
        float z = coinReceived.transform.localPosition.z;
        float newY = y + UpPixel;
        // t advances by deltaTime/duration, so with duration 1 the loop runs about 1.5 s.
        // Mathf.Lerp clamps t at 1, so the text rises 20 pixels and fades to 0.3 alpha in the
        // first second, then holds for the last half second.
        for(float t = 0; t < 1.5f; t+= Time.deltaTime/duration)
        {
            // This yellow, with the fading alpha, replaces the colour set above from the first
            // frame on.
            Color newColor = new Color(1,1,0,Mathf.Lerp(1,.3f,t));
            Vector3 newPos = new Vector3(x, Mathf.Lerp(y, newY, t),z);
            coinReceived.color = newColor;
            coinReceived.transform.localPosition = newPos;
            yield return null;
        }
        // Hiding the text and restoring its start position lets the next win reuse the same Text
        // from the same spot.
        coinReceived.gameObject.SetActive(false);
        coinReceived.transform.localPosition = new Vector3(x,y,z);
        isShowCashAnim = false;
    }

    public void AutoBtn(GameObject here)
    {
        // Toggling needs a positive bet; with a zero bet the click does nothing.
        if(PokerPriceButton.Instance.MucDatCuoc > 0)
        {
            checkAutoSpin = !checkAutoSpin;
            if (checkAutoSpin == true)
            {
                here.SetActive(true);
                // Starting the same enumerator again after StopCoroutine resumes it where it
                // paused, rather than restarting the loop.
                StartCoroutine(this.ie);
            }
            else
            {
                here.SetActive(false);
                StopCoroutine(this.ie);
            }
        }
    }

    public IEnumerator AutoSpin()
    {
        while (true)
        {
            // Checks the balance against the bet button's current value before each spin. On a
            // shortfall it ends the loop and clears the toggle and its indicator.
            if (TELRINIA.Utility.StaticData.baseUser.balances.RUB < PokerPriceButton.Instance.MucDatCuoc)
            {
                ModalDialogInstance.Init().Show(null, "Số tiền còn lại của bạn không đủ!\nVui lòng nạp thêm tiền để tiếp tục chơi!");
                this.ie = AutoSpin();
                checkAutoSpin = false;
                checkAuto.SetActive(false);
                yield break;
            }
            // Quay ignores the call while a spin is still running, so a 3-second tick that lands
            // during a spin sends nothing.
            Quay();
            yield return new WaitForSeconds(3f);
        }
    }

    public void Quay()
    {
        Debug.Log(StaticData.baseUser.balances.RUB);
        // The balance check comes before the DangQuay check, so the shortfall dialog shows even
        // during a spin.
        if (StaticData.baseUser.balances.RUB < mucCuoc)
        {
            ModalDialogInstance.Init().Show(null, "Số tiền còn lại của bạn không đủ!\nVui lòng nạp thêm tiền để tiếp tục chơi!");
            return;
        }
        
        if(DangQuay == false)
        {
            ani.Play("poker_spin");
            DangQuay = true;
            // A reply with no win, or an error, leaves no earlier win to show at the spin's end.
            cashReceiv = 0;
            Quay_OnClick();
            // Each card animation gets its timeToLoop value; FixedUpdate reads the last one to end
            // the spin.
            for (int i = 0; i < SlotBai; i++)
            {
                CardAniQuay[i].time = CardAniQuay[i].timeToLoop;
            }
        }
    }



    public void Btn_ThanhTichOnclick(GameObject go)
    {
        LoadThanhTich();
        go.SetActive(true);
    }

    public void Btn_HuongDanOnclick(GameObject go)
    {
        go.SetActive(true);
        txtHD3Cay.SetActive(false);
        txtHDPoker.SetActive(true);
        // Pads the factor list to ten entries. Nine server factors gain a straight-flush factor of
        // 400, and a tenth factor of "0" is also replaced by 400. With fewer than nine loaded
        // factors, reading index 9 throws.
        if (listTraThuong.Count == 9)
        {
            listTraThuong.Add("400");
        }
        if (listTraThuong[9] == "0")
        {
            listTraThuong[9] = "400";
        }
        for (int i = 0; i < listTraThuong.Count; i++)
        {
            Debug.Log(listTraThuong[i]);
        }
        // Rows run from index 9 down to 0. The jackpot row takes no factor from the list.
        huongdanPoker.text = "Loại bài\t\t                                                         Hệ số thưởng\n======================================\n" +
            "Thùng phá sảnh có J"+"                                 jackpot(15% tổng tiền hũ)" +"\n-------------------------------------------------------------------------------\n" +
            "Thùng Phá Sảnh"+"\t                                                     x"+listTraThuong[9]+ "\n-------------------------------------------------------------------------------\n" +
            "Tứ quý"+"\t                                                                     x"+ listTraThuong[8] + "\n-------------------------------------------------------------------------------\n" +
            "Cù Lũ"+"\t\t\t                                                             x"+ listTraThuong[7] + "\n-------------------------------------------------------------------------------\n" +
            "Thùng"+"\t\t\t                                                             x"+ listTraThuong[6] + "\n-------------------------------------------------------------------------------\n" +
            "Sảnh"+"\t\t\t                                                                 x"+ listTraThuong[5] + "\n-------------------------------------------------------------------------------\n" +
            "Sám cô"+"\t\t\t                                                             x"+ listTraThuong[4] + "\n-------------------------------------------------------------------------------\n" +
            "Hai đôi"+"\t\t\t                                                             x"+ listTraThuong[3] + "\n-------------------------------------------------------------------------------\n" +
            "Đôi lớn hơn(bằng) J"+"\t                                                 x"+ listTraThuong[2] + "\n-------------------------------------------------------------------------------\n" +
            "Đôi nhỏ hơn J"+"\t\t                                                     x"+ listTraThuong[1] + "\n-------------------------------------------------------------------------------\n" +
            "Mậu Thầu"+"\t\t                                                             x"+ listTraThuong[0] + "\n-------------------------------------------------------------------------------";

    }

    public void CloseBtn_Onclick(GameObject go)
    {
        StartCoroutine(DelayAnim(go));
    }

    IEnumerator DelayAnim(GameObject go)
    {
        // The animator is set back to idle, with a 0.1 s wait, before the object is hidden.
        ani.Play("idle");
        yield return new WaitForSeconds(.1f);
        go.SetActive(false);
    }

    void SetImageToCard(int cardValue, int index)
    {
        // A face card leaves the centre image at scale 1.2, shifted by (-3, +5). This undoes that
        // shift first, so repeated spins do not drift the image.
        if(cardNumber[index].HinhDaiDien.transform.localScale.x == 1.2f)
        {
            cardNumber[index].HinhDaiDien.rectTransform.localPosition = new Vector3(cardNumber[index].HinhDaiDien.transform.localPosition.x + 3,
                                                                                    cardNumber[index].HinhDaiDien.transform.localPosition.y - 5,0);
        }
        // Card ids run 0..51 as 4 × rank index + suit. For example, 42 gives suit 2 (co, red) and
        // num 10, which is rank 11, a jack, so the names are "jdo", "quanjdo" and "cobe".
        int suit = cardValue % 4;
        int num = cardValue / 4;
        string Chat = string.Empty;
        string GiaTri = string.Empty;
        string HinhDaiDien = string.Empty;
        switch (suit + 1)
        {
            case 1:
                Chat = "bich";
                HinhDaiDien = "den";
                break;
            case 2:
                Chat = "tep";
                HinhDaiDien = "den";
                break;
            case 3:
                Chat = "co";
                HinhDaiDien = "do";
                break;
            case 4:
                Chat = "ro";
                HinhDaiDien = "do";
                break;
        }
        // Rank 1 is the ace. Ranks 11 to 13 use a "quan" picture and the enlarged, shifted centre
        // image; other ranks use the suit's "to" picture. For example, 5 gives suit 1 and rank 2,
        // so the names are "2den", "tepto" and "tepbe".
        switch (num + 1)
        {
            case 1:
                HinhDaiDien = "at" + HinhDaiDien;
                GiaTri = Chat + "to";
                cardNumber[index].HinhDaiDien.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                break;
            case 11:
                HinhDaiDien = "j" + HinhDaiDien;
                GiaTri = "quan" + HinhDaiDien;
                cardNumber[index].HinhDaiDien.rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                cardNumber[index].HinhDaiDien.rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

                cardNumber[index].HinhDaiDien.rectTransform.localPosition = new Vector3(cardNumber[index].HinhDaiDien.rectTransform.localPosition.x - 3,
                                                                                      cardNumber[index].HinhDaiDien.rectTransform.localPosition.y + 5 ,0);
                break;
            case 12:
                HinhDaiDien = "q" + HinhDaiDien;
                GiaTri = "quan" + HinhDaiDien;
                cardNumber[index].HinhDaiDien.rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                cardNumber[index].HinhDaiDien.rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                cardNumber[index].HinhDaiDien.rectTransform.localPosition = new Vector3(cardNumber[index].HinhDaiDien.rectTransform.localPosition.x - 3,
                                                                     cardNumber[index].HinhDaiDien.rectTransform.localPosition.y + 5, 0);
                break;
            case 13:
                HinhDaiDien = "k" + HinhDaiDien;
                GiaTri = "quan" + HinhDaiDien;
                cardNumber[index].HinhDaiDien.rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                cardNumber[index].HinhDaiDien.rectTransform.localPosition = new Vector3(cardNumber[index].HinhDaiDien.rectTransform.localPosition.x - 3,
                                                                     cardNumber[index].HinhDaiDien.rectTransform.localPosition.y + 5, 0);
                break;
            default:
                HinhDaiDien = (num + 1) + HinhDaiDien;
                GiaTri = Chat + "to";
                cardNumber[index].HinhDaiDien.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                break;

        }
        Chat = Chat + "be";
        Debug.Log(HinhDaiDien);
        // The names cross over: the HinhDaiDien string sets the card's GiaTri image, and the
        // GiaTri string sets its HinhDaiDien image. If no sprite matches a name, that image keeps
        // its previous sprite.
        for (int i = 0; i < PokerCard.Length; i++)
        {
            if (PokerCard[i].name == HinhDaiDien)
            {
                cardNumber[index].GiaTri.sprite = PokerCard[i];
            }
            else if (PokerCard[i].name == Chat)
            {
                cardNumber[index].Chat.sprite = PokerCard[i];
            }
            else if (PokerCard[i].name == GiaTri)
            {
                cardNumber[index].HinhDaiDien.sprite = PokerCard[i];
            }
        }
    }

    void SapXepGiaTriBai()
    {
        // Bubble sort of GiaTriBai into ascending order. Each pass walks from the end toward i,
        // swapping out-of-order neighbours, so the smallest remaining value reaches slot i.
        int i, j, temp;
        for (i = 0; i < SlotBai; i++)
            for (j = SlotBai - 1; j > i; j--)
            {
                if (GiaTriBai[j - 1] > GiaTriBai[j])
                {
                    temp = GiaTriBai[j - 1];
                    GiaTriBai[j - 1] = GiaTriBai[j];
                    GiaTriBai[j] = temp;
                }
            }
    }

    public void BtnCloseClick(){
		// Closing clears the HUD's mini-game flag and restores the HUD's scale to 1 before hiding
		// this panel.
		Syrevia.HUDCanvas.Instance.isDisplayMiniGame = false;
		HUDManager.transform.localScale = new Vector3(1,1,1);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Every extension response on the shared connection arrives here. Anything without statusMini
	/// is dropped before the command is checked.
	/// </summary>
	private void ResponseReceived(BaseEvent evt)
    {
        string command = (string)evt.Params["cmd"];
        SFSObject spar = (SFSObject)evt.Params["params"];
        if (!spar.ContainsKey("statusMini"))
        {
            return;
        }

        // Commands other than the two handled here are ignored.
        switch (command)
        {
            case "MINI_POKER_GET_STATE":
                {
                    LoadState(spar);
                    break;
                }
            case "MINI_POKER_KQ":
                {
                    ShowResult(spar);
                    break;
                }
        }
    }

    public void ShowPopup()
    {
        if (!ConnectionManager.IsInitialized) return;

        sfs = ConnectionManager.Connection;
        // Removing before adding keeps ResponseReceived from being subscribed twice, though
        // PokerPriceButton calls ShowPopup on Start and on every bet change.
        sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
        GetState();
        
    }

    public void GetState()
    {
        
        if (sfs != null)
        {
            Debug.Log("Send request: MINI_POKER_GET_STATE");
            SFSObject par = SFSObject.NewInstance();
            // The chosen bet is captured here, so this call is what makes a bet change reach later
            // spins.
            this.mucCuoc = PokerPriceButton.Instance.MucDatCuoc;
            Debug.Log(mucCuoc);
            par.PutDouble("mucCuoc", this.mucCuoc);
            par.PutUtfString("miniGame", "poker");
            par.PutUtfString("cmd", "MINI_POKER_GET_STATE");
            sfs.Send(new ExtensionRequest("MINI_POKER_GET_STATE", par));
        }
    }

    private void LoadState(SFSObject pars)
    {
        string msg = pars.GetUtfString("message");
        string json = pars.GetUtfString("info");
        // The info JSON is parsed before statusMini is checked, so it is parsed on failures too.
        var listFactor = (IList)Json.Deserialize(json);
        // The info JSON is an array of objects carrying "factor". It is read from the first good
        // state of each enable.
        if(!checkOn && pars.GetBool("statusMini"))
        {
            this.listTraThuong.Clear();
            for (int i = 0; i < listFactor.Count; i++)
            {
                var config = (IDictionary)listFactor[i];
                string factor = config["factor"].ToString();
                this.listTraThuong.Add(factor);

            }
            checkOn = true;
        }
        
        if (!pars.GetBool("statusMini"))
        {
            ModalDialogInstance.Init().Show(msg);
        }
        else
        {
            // Each bet level from the server relabels the button at the same index, so the list
            // must not be longer than ListButton.
            List<int> dsMucCuoc = pars.GetIntArray("dsMucCuoc").ToList();
            string muccuoc = String.Empty;
            for (int i = 0; i < dsMucCuoc.Count; i++)
            {
                PokerPriceButton.Instance.ListButton[i].text = dsMucCuoc[i].ToString();
                Debug.Log("cac muc cuoc: " + PokerPriceButton.Instance.ListButton[i].text);
            }
            
            Debug.Log("muc cuoc dang chon (button muc cuoc dang focus): " + pars.GetDouble("mucCuoc"));
            jackpotBanker = pars.GetDouble("jackpotBanker");
            Debug.Log("so tien trong hu :" + jackpotBanker);
            // Passes the pot text's current number, the new pot and 0.5 to Commons.CurrencyChange.
            StartCoroutine(Commons.CurrencyChange(this.HuTxt, double.Parse(HuTxt.text), jackpotBanker, .5f, false));
        }
    }

    public void Quay_OnClick()
    {
        Debug.Log("click quay");
        if (sfs != null)
        {
            SFSObject par = SFSObject.NewInstance();
            par.PutDouble("mucCuoc", this.mucCuoc);
            par.PutUtfString("miniGame", "poker");
            par.PutUtfString("cmd", "MINI_POKER_QUAY");
            // The spin sends the bet captured by the last GetState, not the button's live value.
            sfs.Send(new ExtensionRequest("MINI_POKER_QUAY", par));
        }
    }

  

    private void ShowResult(SFSObject pars)
    {
        string msg = pars.GetUtfString("message");


        if (!pars.GetBool("statusMini"))
        {
            ModalDialogInstance.Init().Show(msg);
        }
        else
        {
            jackpotBanker = pars.GetDouble("jackpotBanker");
            StartCoroutine(Commons.CurrencyChange(this.HuTxt, double.Parse(HuTxt.text), jackpotBanker, .3f, false));
            List<int> cards = pars.GetIntArray("MiniPokerCards").ToList();
            string cardStr = string.Empty;
            Debug.Log("Show Ket quaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
            for (int i = 0; i < cards.Count; i++)
            {
                // Ids of 52 or more are folded back by one subtraction. For example, 60 becomes 8,
                // which SetImageToCard draws as suit 0 (bich), rank 3.
                if(cards[i]>=soLuongBai)
                {
                    cards[i] = cards[i] - soLuongBai;
                }
                cardStr = cardStr + cards[i] + ",";
                // Cards fill slots by position, so the reply must hold no more cards than
                // cardNumber.
                SetImageToCard(cards[i], i);
            }

            int scoreMoi3Cay = pars.GetInt("Mini3CayScore");
            double mucCuoc = pars.GetDouble("mucCuoc");
            double cashReceive = pars.GetDouble("cash");
            // FixedUpdate shows this amount once the last card animation reaches time 1; a zero
            // win shows nothing.
            cashReceiv = cashReceive;
            double userCash = pars.GetDouble("userCash");
            // From here on, the values only build a log message; nothing else in the panel
            // changes.
            string txt = "";
            string msg_test = msg + "\n" + cardStr
                + "\nmức cược " + mucCuoc
                + "\nKết quả: " + msg
                + "\nĐược " + cashReceive + " xu"
                + "\nSố tiền hiện có " + userCash + txt;
            Debug.Log(msg_test);
        }
    }

    private string getCardName(int cardId)
    {
        // Uses the same encoding as SetImageToCard. Id 41 gives num 11 and suit 1, read as "11
        // Chuồn": face ranks are printed as numbers, and only rank 1 gets a name.
        int num = 1 + cardId / 4;
        int suit = cardId % 4;
        string strSuit = string.Empty;
        switch (suit)
        {
            case 0: strSuit = "Bích"; break;
            case 1: strSuit = "Chuồn"; break;
            case 2: strSuit = "Cơ"; break;
            case 3: strSuit = "Rô"; break;
        }
        if (num == 1)
        {
            return string.Format("Át {0}", strSuit);
        }
        return string.Format("{0} {1}", num, strSuit);
    }

    public void LoadThanhTich()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        // Requests the poker-mini top winners. Each call appends rows, and ResetState is what
        // clears them.
        StartCoroutine(Commons.GetDataAPI(Commons.URLEndpoint.Blaze, "leader-board/get-top-winners-poker-mini", param, (UnityWebRequest www) =>
        {
            if (www.error == null)
            {
                Debug.Log(www.downloadHandler.text);
                var dict = (IDictionary)Json.Deserialize(www.downloadHandler.text);
                var data = (IList)dict["data"];
                for (int i = 0; i < data.Count; i++)
                {
                    var config = (IDictionary)data[i];
                    string userName = config["username"].ToString();
                    double betAmt = double.Parse(config["betAmt"].ToString());
                    double wonAmt = double.Parse(config["wonAmt"].ToString());
                    string desc = config["desc"].ToString();
                    double time = double.Parse(config["time"].ToString());
                    var itemInstance = Instantiate(XepHangUser);

                    DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                    // The time field is milliseconds since the Unix epoch in UTC, shown in the
                    // device's local time.
                    var convertTime = date.AddMilliseconds(time).ToLocalTime();
                    // The row prefab's Text children are filled in order: time, user name, bet,
                    // win, description.
                    itemInstance.GetComponentsInChildren<Text>()[0].text = convertTime.ToString("dd-MM-yyyy\n HH:mm:ss");
                    itemInstance.GetComponentsInChildren<Text>()[1].text = userName;
                    itemInstance.GetComponentsInChildren<Text>()[2].text = Commons.GetFriendlyNumber(betAmt) + " Xu";
                    itemInstance.GetComponentsInChildren<Text>()[3].text = Commons.GetFriendlyNumber(wonAmt) + " Xu";
                    itemInstance.GetComponentsInChildren<Text>()[4].text = desc;
                    // Passing false for worldPositionStays keeps the prefab's local layout under
                    // the panel.
                    itemInstance.transform.SetParent(XepHangPanel.transform, false);
                    lsXepHang.Add(itemInstance);
                }
            }
            else
            {
                ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
            }
        }));
    }


    public static DateTime ConvertUnixTimeStamp(string unixTimeStamp)
    {
        DateTime date = new DateTime(1970, 1, 1);
        // Counts milliseconds from the epoch and does not convert to local time, unlike the
        // leaderboard rows. For example, "1000" yields one second past the epoch.
        return date.AddMilliseconds(Convert.ToDouble(unixTimeStamp));
    }


    // drag

   
    private float offsetX;
    private float offsetY;

    public void OnPointerDown()
    {
        // As the last sibling, the panel draws on top of the others under the same parent.
        gameObject.transform.SetAsLastSibling();

        float x = Input.mousePosition.x;
        float y = Input.mousePosition.y;

        // The offset between panel and pointer is kept through the drag, so the panel moves with
        // the pointer instead of jumping to it.
        offsetX = transform.position.x - x;
        offsetY = transform.position.y - y;
    }

    public void Panel_OnDrag()
    {
        float x = Input.mousePosition.x;
        float y = Input.mousePosition.y;

        transform.position = new Vector2(x + offsetX, y + offsetY);  // update the position		
    }
}
