/*
 * Runs a three-card mini slot panel over a SmartFox connection. ShowPopup registers
 * ResponseReceived and asks for state; LoadState then fills the bet buttons, payout factors and
 * jackpot text. Quay starts the card animation and sends a spin request, and ShowResult turns the
 * reply into card sprites and a pending win. FixedUpdate pumps SmartFox events and watches the
 * last card animation: it clears DangQuay when that animation's time is 0 and floats the win once
 * it is 1. AutoSpin repeats Quay every three seconds while the balance covers the bet held by
 * Mini3CayPriceButton.Instance, and a web leaderboard fills the achievements panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using DG.Tweening;
using Scripts.Network;
using TELRINIA.UI.Prefaps;
using Facebook.MiniJSON;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;
using TELRINIA.Utility;
using Syrevia;

public class Mini3CayCardManager : MonoBehaviour {
	/// <summary>
	/// Deck size; ids 0 to 51 are decoded as cardId / 4 for the rank and cardId % 4 for the suit.
	/// </summary>
	private static int soLuongBai = 52;
	/// <summary>
	/// Cards per draw. FixedUpdate uses SlotBai - 1 to watch only the last card's animation.
	/// </summary>
	private static int SlotBai = 3;
	private int[] randomGiaTri = new int[soLuongBai];
	private int[] GiaTriBai = new int[SlotBai];
	private int[] ChatBai = new int[SlotBai];
	public Sprite[] PokerCard;
	public Mini3CayCard[] cardNumber;
	/// <summary>
	/// Win amount from the latest result, never below 0. Quay resets it to 0 so a losing or failed
	/// spin shows nothing.
	/// </summary>
	private double cashReceiv;
	private double UserCash;
	private int dem;
	public bool checkAutoSpin;
	public bool DangQuay;
	public Mini3CayCardAnimation[] CardAniQuay;
	public GameObject ThanhTich;
	public GameObject HuongDan;
	public GameObject CheckAuToSpinImage;
	public GameObject MsgChuaDatCuoc;
	public GameObject txtHDPoker;
	public GameObject txtHD3Cay;
	public Text coinReceived;
	SmartFox sfs;
	public Text HuTxt;
	/// <summary>
	/// Set while SetCoinReceived runs, so FixedUpdate does not start a second float while the last
	/// animation stays at time 1.
	/// </summary>
	private bool isShowCashAnim;
	/// <summary>
	/// Auto-spin enumerator, created in Start and reused by AutoBtn; only AutoSpin's out-of-money
	/// path replaces it with a fresh one.
	/// </summary>
	IEnumerator ie;
	public Animator ani;
	public GameObject HUDManager;
	public Text huongDan3Cay;
	private bool end;
	/// <summary>
	/// Payout factors as strings, in the order the server's info array gives them.
	/// </summary>
	List<string> listTraThuong = new List<string>();
	public List<GameObject> lsXepHang=new List<GameObject>();
	public GameObject Mini3CayXepHang;
	public GameObject XepHangPanel;
	void Awake () {
	}
	void Start(){
		ShowPopup ();
        HuTxt.text = "0";
		ie = AutoSpin ();
        PokerCard = Resources.LoadAll<Sprite> ("Sprites/quanbai");
    }

    void FixedUpdate() {

		// The last slot's timer decides both states: 0 means the spin is over and a new Quay is
		// allowed, and 1 triggers the win display once.
		if (CardAniQuay [SlotBai - 1].time == 0) {
			DangQuay = false;
		} else if (CardAniQuay [SlotBai - 1].time == 1 && !isShowCashAnim) {


			if (cashReceiv > 0) {

				StartCoroutine (SetCoinReceived ());
				isShowCashAnim = true;
			};
		}
		if (!ConnectionManager.IsInitialized) {
			return;
		}

		// After a scene change the connection is fetched again and the listener re-registered,
		// then the flag is cleared so this runs once per change.
		if (StaticData.CheckChangeScene) {
			sfs = ConnectionManager.Connection;
			sfs.RemoveEventListener (SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
			sfs.AddEventListener (SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
			StaticData.CheckChangeScene = false;
			Debug.Log($" dm thg minh :{StaticData.CheckChangeScene}");
		}
		if (sfs != null) {
			
			// Dispatches SmartFox's queued events, so ResponseReceived runs here on Unity's main
			// thread and only while this object is active.
			sfs.ProcessEvents ();
		}

	}

	void OnDisable() {
		ani.Play ("idle");
		// ShowPopup subscribes again when the panel is opened.
		if (sfs != null) {
			sfs.RemoveEventListener (SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
		}
	}

	/// <summary>
	/// Resets the animator to idle, then hides go 0.1 seconds later.
	/// </summary>
	IEnumerator DelayAnim(GameObject go) {
		ani.Play ("idle");
		yield return new WaitForSeconds (0.1f);
		go.SetActive (false);
	}

	/// <summary>
	/// Unity stops this object's coroutines when it is disabled, so auto-spin and its toggle image
	/// are switched off here to match.
	/// </summary>
	void OnEnable() {
		coinReceived.gameObject.SetActive (false);
		CheckAuToSpinImage.SetActive (false);
		checkAutoSpin = false;
		DangQuay = false;



	}
    /// <summary>
    /// Destroys the leaderboard rows that LoadThanhTich instantiated and empties the list, so the
    /// next load starts from an empty panel.
    /// </summary>
    public void ResetState()
    {
        for(int i = 0; i < lsXepHang.Count; i++)
        {
            Destroy(lsXepHang[i]);
        }
        lsXepHang.Clear();
    }
	private void ResponseReceived (BaseEvent evt)
	{
		// Both keys are cast directly, so every extension response must carry a string cmd and an
		// SFSObject params.
		string cmd = (string)evt.Params ["cmd"];
		SFSObject pars = (SFSObject)evt.Params ["params"];

		// A response without statusMini is dropped here; a false one goes on to LoadState or
		// ShowResult, which show its message.
		if (!pars.ContainsKey ("statusMini")) {
			return;
		}
		Debug.Log (cmd);
		switch (cmd) {
		case "MINI_BA_CAY_GET_STATE":
			LoadState (pars);
			break;
		case "MINI_BA_CAY_KQ":
			ShowResult (pars);
			break;
		}
	}



	public void ShowPopup()
	{
		if (!ConnectionManager.IsInitialized) {
			return;
		}

		sfs = ConnectionManager.Connection;
		// Removing first keeps a single subscription however many times ShowPopup runs, for
		// example on each bet change.
		sfs.RemoveEventListener (SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
		sfs.AddEventListener (SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
		GetState ();
    }


    /// <summary>
    /// Sends the current bet with the request, so the reply holds that bet's jackpot; nothing is
    /// sent before ShowPopup has set sfs.
    /// </summary>
    public void GetState ()
	{
		if (sfs != null) {

			Debug.Log ("Send request: MINI_BA_CAY_GET_STATE");
			SFSObject dataObj = SFSObject.NewInstance ();
			dataObj.PutDouble ("mucCuoc",Mini3CayPriceButton.Instance.MucDatCuoc);
			dataObj.PutUtfString("deviceType", Config.PLATFORM);
			dataObj.PutUtfString("miniGame", "3Cay");
			dataObj.PutUtfString ("cmd", "MINI_BA_CAY_GET_STATE");
			sfs.Send (new ExtensionRequest ("MINI_BA_CAY_GET_STATE", dataObj));
		}
	}




	void LoadState(SFSObject pars) {

		string message = pars.GetUtfString ("message");
		string info = pars.GetUtfString("info");
		if (!pars.GetBool ("statusMini")) {
			ModalDialogInstance.Init ().Show (message);
			return;
		}
		
		// info is a JSON array of objects with a "factor" field. The help table reads entries 0 to
		// 6, lowest hand first, so at least seven are needed; each state replaces the last one's.
		IList listFactor = (IList)Json.Deserialize(info);
		listTraThuong.Clear();
		for (int i = 0; i < listFactor.Count; i++)
		{
			IDictionary listObject = (IDictionary)listFactor[i];
			string   factor = listObject["factor"].ToString();
			listTraThuong.Add(factor);
		}
		Debug.Log(info);
		// Each bet value labels the price button at the same index, so there must be at least as
		// many buttons as entries.
		List<int> dsMucCuoc = pars.GetIntArray ("dsMucCuoc").ToList<int>();
		string traTienHu = string.Empty;
		for (int i = 0; i < dsMucCuoc.Count; i++)
		{
			Mini3CayPriceButton.Instance.ListButton[i].text = dsMucCuoc[i].ToString();
		}

		double jackpotBanker = pars.GetDouble ("jackpotBanker");
		// Animates the jackpot text from its current number to the new one over 0.3 seconds; HuTxt
		// must hold a parseable number, which Start seeds with "0".
		StartCoroutine (Syrevia.Commons.CurrencyChange (HuTxt, double.Parse(HuTxt.text), jackpotBanker, 0.3f, false));
    }



	/// <summary>
	/// Sends the spin for the selected bet. The reply comes back as MINI_BA_CAY_KQ and is handled
	/// by ShowResult.
	/// </summary>
	public void Quay_OnClick(){
		Debug.Log ("click quay");
		
		
		if (sfs != null) {

			SFSObject dataObj = SFSObject.NewInstance ();
			dataObj.PutDouble ("mucCuoc", Mini3CayPriceButton.Instance.MucDatCuoc);
			dataObj.PutUtfString("deviceType", Config.PLATFORM);
			dataObj.PutUtfString("miniGame", "3Cay");
			dataObj.PutUtfString ("cmd", "MINI_BA_CAY_QUAY");
			sfs.Send (new ExtensionRequest ("MINI_BA_CAY_QUAY", dataObj));
		}
	}

	private void ShowResult(SFSObject pars)
	{
		string message = pars.GetUtfString ("message");

		if (!pars.GetBool ("statusMini")) {
			ModalDialogInstance.Init ().Show (message);
			return;
		}


		double jackpotBanker = pars.GetDouble ("jackpotBanker");
		StartCoroutine (Syrevia.Commons.CurrencyChange (HuTxt, double.Parse(HuTxt.text), jackpotBanker, 0.3f, false));

		// Exactly the first three ids are used, for slots 0, 1 and 2.
		List<int> cards = pars.GetIntArray ("Mini3CayCards").ToList<int> ();
		string cardStr = string.Format("{0}, {1}, {2}", getCardName(cards[0]) , getCardName(cards[1]), getCardName(cards[2]));

		SetImageToCard (cards [0], 0);
		SetImageToCard (cards [1], 1);
		SetImageToCard (cards [2], 2);

		int Mini3CayScore = pars.GetInt ("Mini3CayScore");
		double mucCuoc = pars.GetDouble ("mucCuoc");
		double cash = pars.GetDouble ("cash");
		UserCash = pars.GetDouble ("userCash");
		// A loss or zero payout stores 0, which FixedUpdate treats as nothing to show.
		if (cash > 0) {
			cashReceiv = cash;
		} else {
			cashReceiv = 0;
		}

		Debug.Log (message + "\n" + cardStr + "\nmức cược " + mucCuoc + "\nQuay được " + Mini3CayScore + "nút.\nĐược " + cash + " xu" + "\nSố tiền hiện có "+UserCash);
	}

	/// <summary>
	/// Builds a readable name for the log, for example 13 gives value 4 and suit index 1, "4
	/// Chuồn", and 2 gives value 1, "Át Cơ".
	/// </summary>
	string getCardName(int cardId) {
		int value = 1 + cardId / 4;
		int type = cardId % 4;
		string type_string = string.Empty;
		switch (type) {
		case 0:
			type_string = "Bích";
			break;
		case 1:
			type_string = "Chuồn";
			break;
		case 2:
			type_string = "Cơ";
			break;
		case 3:
			type_string = "Rô";
			break;
		}
		if (value == 1) {
			return string.Format ("Át {0}", type_string);
		}
		return string.Format ("{0} {1}",value,type_string);
	}

    /// <summary>
    /// Only toggles when a bet above 0 is selected; here is the indicator shown while auto-spin
    /// runs.
    /// </summary>
    public void AutoBtn(GameObject here)
    {
        if(Mini3CayPriceButton.Instance.MucDatCuoc > 0)
        {
            checkAutoSpin = !checkAutoSpin;
            if (checkAutoSpin)
            {
                
                here.SetActive(true);
                StartCoroutine(ie);
            }
            else
            {
                here.SetActive(false);
                StopCoroutine(ie);
            }
        }

    }
	/// <summary>
	/// Draws every 3 seconds until the balance no longer covers the bet, then switches auto-spin
	/// off. A draw that comes while a spin is still running is ignored by Quay.
	/// </summary>
	public IEnumerator AutoSpin()
	{
		while (true)
		{
			if (StaticData.baseUser.balances.RUB < Mini3CayPriceButton.Instance.MucDatCuoc)
			{
				ModalDialogInstance.Init().Show(null, "Số tiền còn lại của bạn không đủ!\nVui lòng nạp thêm tiền để tiếp tục chơi!", null, null, null, null);
				// A fresh enumerator is stored because this one ends at the break, so the next
				// AutoBtn start begins a new loop.
				ie = AutoSpin();
				checkAutoSpin = false;
				CheckAuToSpinImage.SetActive(false);
				break;
			}
			Quay();
			// Three seconds between draws; Quay ignores a draw if DangQuay is still set.
			yield return new WaitForSeconds ( 3);

		}
		yield return null;
	}
	public void BtnThanhTich_OnCLick(){
		LoadThanhTich ();
		ThanhTich.SetActive (true);
	}
	public void BtnHuongDan_Onclick(){
		HuongDan.SetActive (true);
		txtHD3Cay.SetActive (true);
		txtHDPoker.SetActive (false);
		huongDan3Cay.text = "Loại bài                                                                     Hệ số thưởng\n=======================================" +
			"\nJackpot(3 lá: AAA)                                                  15% tổng tiền hũ" +
			"\n---------------------------------------------------------------------------------" +
			"\n3 lá liên tiếp cùng chất                                                     x" + listTraThuong[6] +
			"\n---------------------------------------------------------------------------------" +
			"\nSáp                                                                                 x" + listTraThuong[5] +
			"\n---------------------------------------------------------------------------------" +
			"\n10 Át cụ                                                                          x" + listTraThuong[4] +
			"\n---------------------------------------------------------------------------------" +
			"\n10 điểm                                                                           x" + listTraThuong[3] +
			"\n---------------------------------------------------------------------------------" +
			"\nTổng 3 lá từ 8 - 9 điểm                                                   x" + listTraThuong[2] +
			"\n---------------------------------------------------------------------------------" +
			"\nTổng 3 lá từ 6 - 7 điểm                                                   x" + listTraThuong[1] +
			"\n---------------------------------------------------------------------------------" +
			"\nTổng 3 lá từ 1-5 điểm                                                      x" + listTraThuong[0] +
			"\n---------------------------------------------------------------------------------";
	}
	/// <summary>
	/// Clears the leaderboard rows here and, if one exists, in the poker mini game before hiding
	/// go.
	/// </summary>
	public void BtnBack_Onclick(GameObject go)
	{
        ResetState();
        if (FindObjectOfType<MiniPokerCardManager>() != null)
        {
            FindObjectOfType<MiniPokerCardManager>().ResetState();
        }
        go.SetActive (false);
	}
	/// <summary>
	/// The balance check runs first, so an empty balance shows the dialog even mid-spin. The
	/// DangQuay guard then allows one spin at a time.
	/// </summary>
	public void Quay(){
		if (StaticData.baseUser.balances.RUB < Mini3CayPriceButton.Instance.MucDatCuoc)
		{
			ModalDialogInstance.Init().Show(null, "Số tiền còn lại của bạn không đủ!\nVui lòng nạp thêm tiền để tiếp tục chơi!", null, null, null, null);
			return;
		}
		if (!DangQuay) {
			ani.Play ("bacay_spin");
			DangQuay = true;
			// A reply with no win, or an error, leaves no earlier win to show at the spin's end.
			cashReceiv = 0;
			Quay_OnClick ();
			for (int i = 0; i < SlotBai; i++) {
				// Each card animation restarts from timeToLoop, and FixedUpdate waits for the last
				// one to reach 0 or 1.
				CardAniQuay [i].time = CardAniQuay [i].timeToLoop;
			}

		}
	}
	/// <summary>
	/// Builds three sprite names from the card id and assigns those found in PokerCard. For
	/// example, id 0 gives soCo 0 and chatCo 0, so "atden", "bichto" and "bichbe"; id 14 gives
	/// "4do", "coto" and "cobe".
	/// </summary>
	private void SetImageToCard(int idCard,int index){
		int soCo = idCard / 4;
		int chatCo = idCard % 4;
		string ChatLaBai = string.Empty;
		string GiaTriLaBai = string.Empty;
		string LaBaiDaDienLon = string.Empty;

		switch (chatCo + 1) {
			case 1:
				ChatLaBai = "bich";
				LaBaiDaDienLon = "den";
				break;
			case 2:
				ChatLaBai = "tep";
				LaBaiDaDienLon = "den";
				break;
			case 3:
				ChatLaBai = "co";
				LaBaiDaDienLon = "do";
				break;
			case 4:
				LaBaiDaDienLon = "do";
				ChatLaBai = "ro";
				break;
		} 
		switch (soCo + 1) {
			case 1:
				LaBaiDaDienLon = "at" + LaBaiDaDienLon;
				GiaTriLaBai = ChatLaBai + "to";
				break;
			default:
				LaBaiDaDienLon = (soCo + 1) + LaBaiDaDienLon; 
				GiaTriLaBai = ChatLaBai + "to";
				break;
		}
		ChatLaBai = ChatLaBai + "be";
		Debug.Log (LaBaiDaDienLon);
		// Scans every loaded sprite; a name with no match leaves that image's sprite unchanged.
		for (int j = 0; j < PokerCard.Length; j++) {
			if (PokerCard [j].name == LaBaiDaDienLon) {
				cardNumber [index].GiaTri.sprite = PokerCard [j];
			} else if (PokerCard [j].name == ChatLaBai) {
				cardNumber [index].Chat.sprite = PokerCard [j];
			} else if (PokerCard [j].name == GiaTriLaBai) {
				cardNumber [index].HinhDaiDien.sprite = PokerCard [j];
			}
		}
	}

	private IEnumerator SetCoinReceived()
	{
		float duration = 1f;
		float UpPixel = 20f;
		Color c0 = new Color(1, 1, 1, 1);
		Color c1 = new Color(1, 1, 1, 0.3f);


		coinReceived.color = c0;

		coinReceived.text = "+"+Syrevia.Commons.GetFriendlyNumber(cashReceiv);
		coinReceived.gameObject.SetActive(true);

		float x = coinReceived.transform.localPosition.x;
		float y = coinReceived.transform.localPosition.y;
		float z = coinReceived.transform.localPosition.z;

		float newY = y + UpPixel;
        // t runs to 1.5 while Mathf.Lerp clamps at 1, so the text rises 20 units and fades to 0.3
        // alpha over one second, then holds for about half a second.
        for (float t = 0f; t < 1.5f; t += (Time.deltaTime / duration))
        {
            Color newColor = new Color(1, 1, 1, Mathf.Lerp(1, 0.3f, t));
            Vector3 newPos = new Vector3(x, Mathf.Lerp(y, newY, t), z);

            coinReceived.color = newColor;
            coinReceived.transform.localPosition = newPos;
            yield return null;
        }

        coinReceived.gameObject.SetActive(false);
		coinReceived.transform.localPosition = new Vector3 (x, y, z);
		// The text is moved back to its start so the next win floats from the same place.
		isShowCashAnim = false;
	}

	/// <summary>
	/// Bubble-sorts GiaTriBai ascending in place; for example {9, 2, 5} becomes {2, 5, 9}.
	/// </summary>
	private void SapXepGiaTriBai(){
		for (int i = 0; i < SlotBai; i++) {
			for (int j = SlotBai - 1; j > i; j--) {
				if (GiaTriBai [j - 1] > GiaTriBai [j]) {
					int temp = GiaTriBai [j - 1];
					GiaTriBai [j - 1] = GiaTriBai [j];
					GiaTriBai [j] = temp; 
				}
			}
		}
	}
    /// <summary>
    /// Clears the HUD's mini-game flag, restores the HUD scale and hides this panel.
    /// </summary>
    public void BtnCloseClick()
    {
       HUDCanvas.Instance.isDisplayMiniGame = false;
        HUDManager.transform.localScale = new Vector3(1, 1, 1);
        gameObject.SetActive(false);
    }
    #region Thanh Tich
    /// <summary>
    /// Each call appends one row per entry under XepHangPanel; old rows are removed only by
    /// ResetState.
    /// </summary>
    public void LoadThanhTich()
	{	
        Dictionary<string, string> paramList = new Dictionary<string, string>();
	
		StartCoroutine(Syrevia.Commons.GetDataAPI(Syrevia.Commons.URLEndpoint.Blaze, "leader-board/get-top-winners-bacay-mini", paramList, (UnityWebRequest www) =>
		{
			if (www.error == null)
			{
				Debug.Log(www.downloadHandler.text);
				IDictionary jsonObject = (IDictionary)Json.Deserialize(www.downloadHandler.text);
                IList data = (IList)jsonObject["data"];
                for (int i = 0; i < data.Count; i++)
                {
                    IDictionary item = (IDictionary)data[i];
                    string userName = item["username"].ToString();
                    double bet = Double.Parse(item["betAmt"].ToString());
                    double winNumber = Double.Parse(item["wonAmt"].ToString());
                    string factorPoint = item["desc"].ToString();
                    double time = Double.Parse(item["time"].ToString());
                    GameObject ConentXepHang = Instantiate(Mini3CayXepHang);
                    DateTime dateTime;
                    DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                    // time is read as milliseconds since the Unix epoch in UTC and shown in local
                    // time; 0 would be 01-01-1970 00:00:00 UTC.
                    dateTime = dt.AddMilliseconds(time).ToLocalTime();
                    // The row prefab's Text children are filled in order: date, user, bet, win and
                    // description, so it needs at least five.
                    ConentXepHang.GetComponentsInChildren<Text>()[0].text = (dateTime.ToString("dd-MM-yyyy\n HH:mm:ss"));
                    ConentXepHang.GetComponentsInChildren<Text>()[1].text = userName;
                    ConentXepHang.GetComponentsInChildren<Text>()[2].text = Commons.GetFriendlyNumber(bet)+" Xu";
                    ConentXepHang.GetComponentsInChildren<Text>()[3].text = Commons.GetFriendlyNumber(winNumber)+" Xu";
                    ConentXepHang.GetComponentsInChildren<Text>()[4].text = factorPoint;
                    ConentXepHang.transform.SetParent(XepHangPanel.transform, false);
                    lsXepHang.Add(ConentXepHang);
                }
            }
			else
			{
				TELRINIA.UI.Prefaps.ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!", null, null, null, null);
                return;
            }
        }));
    }
    /// <summary>
    /// Treats the string as Unix milliseconds with no time-zone conversion; "1000" gives 1970-01-01
    /// 00:00:01.
    /// </summary>
    public static DateTime ConvertUnixTimeStamp(string unixTimeStamp)
    {
        DateTime sTime = new DateTime(1970, 1, 1);
        return sTime.AddMilliseconds(Convert.ToDouble(unixTimeStamp));
    }

    #endregion
    private float offsetX, offsetY;
    /// <summary>
    /// Brings the panel to the front and records its offset from the pointer, so dragging does not
    /// snap its centre to the cursor.
    /// </summary>
    public void OnPointerDown()
    {
        gameObject.transform.SetAsLastSibling();
        float x = (Input.mousePosition).x;
        float y = (Input.mousePosition).y;
        offsetX = transform.position.x - x;
        offsetY = transform.position.y - y;
    }
    /// <summary>
    /// Moves the panel with the pointer, keeping the offset taken in OnPointerDown.
    /// </summary>
    public void Panel_OnDrag()
    {
        float x = (Input.mousePosition).x;
        float y = (Input.mousePosition).y;
        transform.position = new Vector2(x + offsetX, y + offsetY);
    }
}
