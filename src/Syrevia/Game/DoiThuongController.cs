/*
 * Drives a four-tab reward screen built from server data: card offers, item offers, purchase
 * history and a broker list. Each tab button switches panels, markers and label colors, and calls
 * GetData with an index. That index picks the API path and endpoint. The response callback parses
 * the JSON "data" array and instantiates one prefab per entry into that tab's container. The card,
 * item and broker tabs fetch only on their first open, while the history tab clears its container
 * and fetches both histories again on every open. PostCardData posts a purchase by commodity code
 * and currency, and for cards writes the returned serial and code into the detail texts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TELRINIA.Utility;
using TELRINIA.Entities;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Syrevia;
using TELRINIA.UI.Prefaps;
using Facebook.MiniJSON;
using System.Linq;

namespace Syrevia.Game
{
    public class DoiThuongController:MonoBehaviour
    {
        /// <summary>
        /// Prefab cloned once per entry of the card list response; GetData reads and writes its
        /// CardDoiThuongInfo component, so the prefab must carry one.
        /// </summary>
        [SerializeField]
        public GameObject cardInfo;

        /// <summary>
        /// Prefab cloned once per item offer; it needs a DoiQuaItem component for the texts, codes
        /// and image that GetData fills.
        /// </summary>
        [SerializeField]
        public GameObject DoiQuaItem;

        /// <summary>
        /// Prefab for one history row, shared by the card history and the item history; it needs a
        /// LichSuDoiThuongIte component.
        /// </summary>
        [SerializeField]
        public GameObject LichSuItem;

        /// <summary>
        /// Prefab for one broker row; GetData fills its first five child Text components by index,
        /// so their order in the hierarchy matters.
        /// </summary>
        [SerializeField]
        public GameObject DaiLyItem;

        /// <summary>
        /// The four tab panels; each tab button leaves exactly one of them active.
        /// </summary>
        [SerializeField]
        public GameObject LichSuPanel;

        [SerializeField]
        public GameObject DoiThePanel;

        [SerializeField]
        public GameObject DoiQuaPanel;

        /// <summary>
        /// Hidden by PostCardData when a purchase response carries state 1.
        /// </summary>
        [SerializeField]
        public GameObject MobileCardPanel;

        [SerializeField]
        public GameObject DaiLyPanel;

        /// <summary>
        /// Per-tab selection markers, switched together with the panels.
        /// </summary>
        [SerializeField]
        public GameObject imgActiveDoiThe;

        [SerializeField]
        public GameObject imgActiveDoiQua;

        [SerializeField]
        public GameObject imgActiveLichSu;

        [SerializeField]
        public GameObject imgActiveDaiLy;

        [SerializeField]
        public Text txtDoiThe;

        [SerializeField]
        public Text txtDoiVatPham;

        [SerializeField]
        public Text txtLichSu;

        [SerializeField]
        public Text txtDaily;

        /// <summary>
        /// Provider markers switched by btnProvider_Click; a known provider code leaves exactly one
        /// of the three active.
        /// </summary>
        [SerializeField]
        public GameObject imgMBselect;

        [SerializeField]
        public GameObject imgVTselect;

        [SerializeField]
        public GameObject imgVNselect;

        [SerializeField]
        public GameObject imgItemDoiThe;

        [SerializeField]
        public GameObject DaiLyDoiThuong;

        [SerializeField]
        public GameObject panelDaiLyDoiThuong;

        /// <summary>
        /// Container shared by both history responses; btnLichSu empties it before sending the
        /// requests again.
        /// </summary>
        [SerializeField]
        public Transform LichSuItemPanel;

        /// <summary>
        /// Parent for card entries; SetParent with worldPositionStays false makes each entry take
        /// the container's layout instead of keeping its spawn position.
        /// </summary>
        [SerializeField]
        public Transform CardInfoPanel;

        [SerializeField]
        public Transform DoiQuaItemPanel;

        [SerializeField]
        public Transform DaiLyItemPanel;

        /// <summary>
        /// Every card entry created by GetData(1) is appended here, and CheckLoaiThe walks this
        /// list to show one provider's cards; no code in this class removes entries.
        /// </summary>
        [SerializeField]
        public List<GameObject> ListDoiTheInfo;

        /// <summary>
        /// Item entries are appended here as GetData(2) creates them.
        /// </summary>
        [SerializeField]
        public List<GameObject> ListDoiQuainfo;

        /// <summary>
        /// Detail texts filled by SetInfoToCard from the last card in a successful card purchase
        /// response.
        /// </summary>
        [SerializeField]
        public Text priceCard;

        [SerializeField]
        public Text Seri;

        [SerializeField]
        public Text Code;

        [SerializeField]
        public Text Expired;

        [SerializeField]
        public Image imgProvider;

        [SerializeField]
        public GameObject btnDoiThe;

        [SerializeField]
        public GameObject btnDoiQua;


        /// <summary>
        /// Set on the first open of the matching tab, so later opens reuse the entries already
        /// built instead of fetching again; nothing in this class clears these flags.
        /// </summary>
        private bool checkGetDataDoiThe = false;

        private bool checkGetDataDoiQua = false;

        private bool checkGetDataLichSu = false;

        private bool checkGetDataDaily = false;


        /// <summary>
        /// Relative API paths chosen by GetData; the two history paths go to the Blaze endpoint and
        /// the rest to Main.
        /// </summary>
        private string DoiThePath = "trade/get-available-card-list";

        private string DoiQuaPath = "trade/get-available-item-list";

        private string LichSuDoiThePath = "user/get-last-card-buy-trans";

        private string LichSuDoiThuongPath = "user/get-last-item-buy-trans";

        private string DaiLyPath = "cms/get-brokers-list";

        /// <summary>
        /// Holds the card entry currently being filled inside the GetData case 1 loop.
        /// </summary>
        private GameObject card;

        /// <summary>
        /// Count of entries in the most recent non-empty response, whichever tab it came from.
        /// </summary>
        private int cout;

        /// <summary>
        /// Label color for unselected tabs, given as 0–255 channel values divided by 255 because
        /// Color takes 0–1 floats.
        /// </summary>
        Color inactiveTabColor = new Color(1f, 141 / 255f, 66 / 255f, 1f);

        /// <summary>
        /// Each time the object becomes active with card buying enabled, the card tab is selected
        /// again. Its data is fetched only the first time, because of checkGetDataDoiThe. With the
        /// setting at any other value, the tabs stay as they were last left.
        /// </summary>
        void OnEnable()
        {
            if (StaticData.CARD_BUY_ENABLED == 1)
            {
                BtnDoiThe_Click();
            }
        }


        /// <summary>
        /// The index selects the request: 1 is card offers, 2 item offers, 3 card history, 4 item
        /// history and 5 the broker list. Any other index sends an empty path to the Main endpoint,
        /// and the reply matches no case. Nothing is returned; the callback builds UI entries
        /// later, when the request finishes.
        /// </summary>
        public void GetData(int index)
        {
            Dictionary<string, string> jsonDict = new Dictionary<string, string>();
            // userId goes with every request, so StaticData.user must be set before this runs.
            jsonDict.Add("userId", StaticData.user.userId);

            // Main is the default; only the two history cases switch to Blaze.
            Commons.URLEndpoint endpoint = Commons.URLEndpoint.Main;
            string path = string.Empty;
            switch (index)
            {
                case 1:
                    path = this.DoiThePath;
                    break;
                case 2:
                    path = this.DoiQuaPath;
                    break;
                case 3:
                    path = this.LichSuDoiThePath;
                    endpoint = Commons.URLEndpoint.Blaze;
                    // Both history requests send a size of 10.
                    jsonDict.Add("size", "10");
                    break;
                case 4:
                    path = this.LichSuDoiThuongPath;
                    endpoint = Commons.URLEndpoint.Blaze;
                    jsonDict.Add("size", "10");
                    break;
                case 5:
                    path = this.DaiLyPath;
                    endpoint = Commons.URLEndpoint.Main;
                    // The broker request also carries the build info string from a fresh
                    // ClientInfo.
                    string buildInfo = new ClientInfo().buildInfo;
                    jsonDict.Add("buildInfo", buildInfo);
                    break;
            }
            StartCoroutine(Commons.GetDataAPI(endpoint, path, jsonDict, (UnityEngine.Networking.UnityWebRequest www) =>
            {
                if (www.error == null)
                {
                    Debug.Log(www.downloadHandler.text);
                    // The body must be a JSON object whose "data" member is an array; each element
                    // is read as a dictionary with the keys the matching case uses.
                    IDictionary thongtin = (IDictionary)Json.Deserialize(www.downloadHandler.text);
                    IList danhsachdulieu = (IList)thongtin["data"];
                    if (danhsachdulieu.Count > 0)
                    {
                        this.cout = danhsachdulieu.Count;
                        switch (index)
                        {
                            #region doithe
                            case 1:
                                for (int i = 0; i < danhsachdulieu.Count; i++)
                                {
                                    IDictionary TheInfo = (IDictionary)danhsachdulieu[i];
                                    string loaiThe = TheInfo["cardType"].ToString();
                                    // Numbers are parsed from their string form; value is the face
                                    // amount shown with " VND", price the cost shown without a
                                    // unit.
                                    double value = double.Parse(TheInfo["value"].ToString());
                                    double price = double.Parse(TheInfo["price"].ToString());
                                    string commditycode = TheInfo["commodityCode"].ToString();
                                    string priceCCY = TheInfo["priceCCY"].ToString();
                                    // Spawned at this object's position, then reparented below
                                    // with worldPositionStays false so the container decides the
                                    // final placement.
                                    card = Instantiate(cardInfo, transform.position, Quaternion.identity);
                                    ListDoiTheInfo.Add(card);

                                    card.GetComponent<CardDoiThuongInfo>().loaiThe.text = loaiThe;
                                    Debug.Log(loaiThe);
                                    card.GetComponent<CardDoiThuongInfo>().menhGia.text = Commons.GetFriendlyNumber(value) + " VND";
                                    card.GetComponent<CardDoiThuongInfo>().giaTri.text = Commons.GetFriendlyNumber(price);
                                    card.GetComponent<CardDoiThuongInfo>().commodityCode = commditycode;
                                    card.GetComponent<CardDoiThuongInfo>().paidCCY = priceCCY;
                                    card.transform.SetParent(CardInfoPanel, false);
                                    // This runs after every entry, so once the loop ends only
                                    // cards whose type text equals "MB" stay visible. For example,
                                    // types MB, VT, MB leave entries one and three active and
                                    // entry two hidden.
                                    btnProvider_Click("MB");
                                }
                                break;
                            #endregion doithe
                            #region doiqua
                            case 2:
                                for (int i = 0; i < danhsachdulieu.Count; i++)
                                {
                                    IDictionary itemgachthe = (IDictionary)danhsachdulieu[i];
                                    string title = itemgachthe["title"].ToString();
                                    string itemType = itemgachthe["itemType"].ToString();
                                    string image = itemgachthe["image"].ToString();
                                    double value = double.Parse(itemgachthe["value"].ToString());
                                    double price = double.Parse(itemgachthe["price"].ToString());
                                    string commditycode = itemgachthe["commodityCode"].ToString();
                                    string priceCCY = itemgachthe["priceCCY"].ToString();
                                    // Item entries are created without a position and placed only
                                    // by SetParent.
                                    GameObject DoiQuaItemgachthe = Instantiate(DoiQuaItem);
                                    ListDoiQuainfo.Add(DoiQuaItemgachthe);
                                    DoiQuaItemgachthe.GetComponent<DoiQuaItem>().LoaiQuaTxt.text = title;
                                    DoiQuaItemgachthe.GetComponent<DoiQuaItem>().itemValueTxt.text = Commons.GetFriendlyNumber(value) + " VND";
                                    DoiQuaItemgachthe.GetComponent<DoiQuaItem>().itemPriceTxt.text = Commons.GetFriendlyNumber(price);
                                    DoiQuaItemgachthe.GetComponent<DoiQuaItem>().commodityCode = commditycode;
                                    DoiQuaItemgachthe.GetComponent<DoiQuaItem>().paidCCY = priceCCY;
                                    DoiQuaItemgachthe.transform.SetParent(DoiQuaItemPanel, false);
                                    // The image is loaded from the server-given URL by the item's
                                    // own SetImgByUrl.
                                    DoiQuaItemgachthe.GetComponent<DoiQuaItem>().SetImgByUrl(image);
                                }
                                break;
                            #endregion doiqua
                            #region LichSuDoiThe
                            case 3:
                                for (int i = 0; i < danhsachdulieu.Count; i++)
                                {
                                    IDictionary itemgachthe = (IDictionary)danhsachdulieu[i];
                                    string time = itemgachthe["time"].ToString();
                                    string loaiThe = itemgachthe["cardType"].ToString();
                                    string trangthaiGiaoDich = itemgachthe["status"].ToString();
                                    Debug.Log(trangthaiGiaoDich);
                                    string serithe = itemgachthe["cardSerial"].ToString();
                                    string code = itemgachthe["cardCode"].ToString();
                                    double price = double.Parse(itemgachthe["cardValue"].ToString());
                                    string hansudung = itemgachthe["cardExpiryTime"].ToString();
                                    string transid = itemgachthe["transId"].ToString();
                                    GameObject itemgachThegai = Instantiate(LichSuItem, transform.position, Quaternion.identity);
                                    itemgachThegai.transform.SetParent(LichSuItemPanel, false);
                                    // The row's buttons are chosen from the raw status string
                                    // before any text is filled.
                                    itemgachThegai.GetComponent<LichSuDoiThuongIte>().SetButtonByStatus(trangthaiGiaoDich);
                                    // Card type codes VT, MB and VN each map to a fixed label; any
                                    // other code leaves the prefab's itemType text unchanged.
                                    switch (loaiThe)
                                    {
                                        case "VT":
                                            itemgachThegai.GetComponent<LichSuDoiThuongIte>().itemType.text = "Thẻ điện thoại Viettel";
                                            break;
                                        case "MB":
                                            itemgachThegai.GetComponent<LichSuDoiThuongIte>().itemType.text = "Thẻ điện thoại Mobiphone";
                                            break;
                                        case "VN":
                                            itemgachThegai.GetComponent<LichSuDoiThuongIte>().itemType.text = "Thẻ điện thoại Vinaphone";
                                            break;
                                    }
                                    // time is milliseconds since 1970-01-01, and ToLocalTime
                                    // treats this Unspecified-kind epoch as UTC. For example,
                                    // 86400000 gives 2 Jan 1970 00:00 UTC, which shows as
                                    // 02/01/1970 in zones at or ahead of UTC.
                                    DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                                    DateTime toLocalTime = dt.AddMilliseconds(double.Parse(time)).ToLocalTime();

                                    itemgachThegai.GetComponent<LichSuDoiThuongIte>().time.text = string.Format("{0:dd/MM/yyyy}", toLocalTime);
                                    // Serial and code are written only for status "0"; other rows
                                    // keep whatever the prefab shows.
                                    if (trangthaiGiaoDich == "0")
                                    {
                                        itemgachThegai.GetComponent<LichSuDoiThuongIte>().seri.text = serithe;
                                        itemgachThegai.GetComponent<LichSuDoiThuongIte>().pass.text = code;
                                    }
                                    itemgachThegai.GetComponent<LichSuDoiThuongIte>().status.text = trangthaiGiaoDich;
                                    // The raw millisecond timestamp and the transaction id are
                                    // stored on the row component.
                                    itemgachThegai.GetComponent<LichSuDoiThuongIte>().timeBuy = double.Parse(time);
                                    itemgachThegai.GetComponent<LichSuDoiThuongIte>()._transId = transid;
                                    // The status text was just set to the raw code; this replaces
                                    // it with a label for codes 0 to 3, so any other code stays
                                    // visible as its number.
                                    SetTrangThaiGiaoDich(int.Parse(trangthaiGiaoDich), itemgachThegai.GetComponent<LichSuDoiThuongIte>().status);
                                    // A non-numeric status makes int.Parse throw, which stops the
                                    // loop with only the rows built so far.
                                    if (int.Parse(trangthaiGiaoDich) == 0)
                                    {
                                        itemgachThegai.GetComponent<LichSuDoiThuongIte>().discribe.text = "Seri:" + serithe + "\nCode: " + code + "\nHạn sử dụng : " + hansudung;
                                    }
                                    itemgachThegai.GetComponent<LichSuDoiThuongIte>().price.text = Commons.GetFriendlyNumber(price) + " VND";
                                }
                                break;
                            #endregion LichSu
                            #region LichSuDoiThuong
                            // Item history rows reuse the history prefab; for status 0 the
                            // description holds the transaction id instead of card details.
                            case 4:
                                for (int i = 0; i < danhsachdulieu.Count; i++)
                                {
                                    IDictionary itemgachthe = (IDictionary)danhsachdulieu[i];
                                    string time = itemgachthe["time"].ToString();
                                    string itemType = itemgachthe["itemName"].ToString();
                                    string trangthaiGiaoDich = itemgachthe["status"].ToString();
                                    string transID = itemgachthe["transId"].ToString();
                                    double price = double.Parse(itemgachthe["paidAmt"].ToString());
                                    GameObject itemgachThegai = Instantiate(LichSuItem);
                                    DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                                    DateTime toLocalTime = dt.AddMilliseconds(double.Parse(time)).ToLocalTime();
                                    // Unlike card history, date and time are shown on two lines,
                                    // e.g. "02-01-1970\n 00:00:00" for 86400000 before the local
                                    // shift.
                                    itemgachThegai.GetComponent<LichSuDoiThuongIte>().time.text = toLocalTime.ToString("dd-MM-yyyy\n HH:mm:ss");
                                    itemgachThegai.GetComponent<LichSuDoiThuongIte>().timeBuy = double.Parse(time);
                                    SetTrangThaiGiaoDich(int.Parse(trangthaiGiaoDich), itemgachThegai.GetComponent<LichSuDoiThuongIte>().status);

                                    if (int.Parse(trangthaiGiaoDich) == 0)
                                    {
                                        itemgachThegai.GetComponent<LichSuDoiThuongIte>().discribe.text = transID;
                                    }
                                    // This list shows paidAmt with the " Xèng" suffix, while card
                                    // history shows the card value in VND.
                                    itemgachThegai.GetComponent<LichSuDoiThuongIte>().price.text = Commons.GetFriendlyNumber(price) + " Xèng";
                                    itemgachThegai.GetComponent<LichSuDoiThuongIte>().itemType.text = itemType;
                                    // Rows are parented only after being filled. Both history
                                    // requests append to this same container, so their rows appear
                                    // in the order the two replies complete.
                                    itemgachThegai.transform.SetParent(LichSuItemPanel, false);
                                }
                                break;
                            #endregion LichSuDoiThuong
                            case 5:
                                if (danhsachdulieu != null)
                                {
                                    for (int i = 0; i < danhsachdulieu.Count; i++)
                                    {
                                        IDictionary itemgachthe = (IDictionary)danhsachdulieu[i];
                                        // Rows are numbered from 1 by list position: the third
                                        // element gets "3".
                                        string stt = (i + 1).ToString();
                                        string tendaily = itemgachthe["name"].ToString();
                                        string phone = itemgachthe["phone"].ToString();
                                        string diachi = itemgachthe["address"].ToString();
                                        string fbLink = itemgachthe["fbLink"].ToString();
                                        GameObject itemgachThegai = Instantiate(DaiLyItem, transform.position, Quaternion.identity);
                                        // GetComponentsInChildren returns Text components in
                                        // hierarchy order, so the prefab needs at least five,
                                        // ordered number, name, phone, address, fbLink.
                                        itemgachThegai.GetComponentsInChildren<Text>()[0].text = stt;
                                        itemgachThegai.GetComponentsInChildren<Text>()[1].text = tendaily;
                                        itemgachThegai.GetComponentsInChildren<Text>()[2].text = phone;
                                        itemgachThegai.GetComponentsInChildren<Text>()[3].text = diachi;
                                        itemgachThegai.GetComponentsInChildren<Text>()[4].text = fbLink;
                                        itemgachThegai.transform.SetParent(DaiLyItemPanel, false);
                                    }
                                }
                                break;
                            default:
                                break;
                        }

                    }

                }
                else
                {
                    ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
                }
            }));


        }

        /// <summary>
        /// Maps status codes 0 to 3 to fixed labels on the given Text; any other code leaves the
        /// text as it was.
        /// </summary>
        void SetTrangThaiGiaoDich(int index, Text gd)
        {
            switch (index)
            {
                case 0:
                    gd.text = "Duyệt";
                    break;
                case 1:
                    gd.text = "Đang chờ duyệt";
                    break;
                case 2:
                    gd.text = "Đã hủy";
                    break;
                case 3:
                    gd.text = "Spam";
                    break;
            }
        }

        /// <summary>
        /// Index 1 posts to trade/buy-card and 2 to trade/buy-item; any other index posts with an
        /// empty path. The request carries the user's access token. Results are shown through
        /// dialogs and, for cards, through the detail texts; nothing is returned.
        /// </summary>
        public void PostCardData(int index, string myCommodityCode, string myPaidCCY)
        {
            string path = string.Empty;
            switch (index)
            {
                case 1:
                    path = "trade/buy-card";
                    break;
                case 2:
                    path = "trade/buy-item";
                    break;
            }
            // body gui len
            CardJSonBody body = new CardJSonBody
            {
                userId = StaticData.user.userId,
                commodityCode = myCommodityCode,
                paidCCY = myPaidCCY
            };

            // JsonUtility serializes the body, so the field names of CardJSonBody become the JSON
            // keys sent.
            StartCoroutine(Commons.PostData(path, JsonUtility.ToJson(body), StaticData.user.accessToken, (UnityEngine.Networking.UnityWebRequest www) =>
            {
                if (www.error == null)
                {
                    Debug.Log(www.downloadHandler.text);
                    IDictionary thongtin = (IDictionary)Json.Deserialize(www.downloadHandler.text);
                    // statusCode picks the branch: "Ok" processes data by index, while
                    // "InsufficientMoney" and any other value show the first entry of "messages".
                    string statusCode = thongtin["statusCode"].ToString();
                    if (statusCode == "Ok")
                    {
                        Debug.Log(www.downloadHandler.text);
#region passcard
                        switch (index)
                        {
                            case 1:
                                IDictionary data = (IDictionary)thongtin["data"];
                                // state 1 in an Ok reply shows the server's first message and
                                // hides MobileCardPanel. The cards list is still read afterwards,
                                // so data is expected to hold "cards" in that case too.
                                if(data.Contains("state")){
                                     int state = int.Parse(data["state"].ToString());
                                     if(state == 1)
                                     {
                                        IList messages = (IList)thongtin["messages"];
                                        string loi = messages[0].ToString();
                                        Debug.Log(loi);
                                        ModalDialogInstance.Init().Show("THÔNG BÁO", loi);
                                        MobileCardPanel.SetActive(false);
                                     }
                                 }
                                IList passcard = (IList)data["cards"];
                                if (passcard.Count > 0)
                                {
                                    // Only the last card in the list is shown: with three cards,
                                    // element 2 fills priceCard, Seri, Code and Expired.
                                    IDictionary lastCard = (IDictionary)passcard[passcard.Count - 1];
                                    string gia = lastCard["amount"].ToString();
                                    string seri = lastCard["serial"].ToString();
                                    string ma = lastCard["code"].ToString();
                                    string hansudung = lastCard["expired"].ToString();
                                    SetInfoToCard(seri, ma, hansudung, gia);
                                }
                                break;
#endregion passcard
                            case 2:
#region paspqua
                                // Item purchases show nothing on success; only state 1 produces a
                                // dialog and hides MobileCardPanel.
                                IDictionary passqua = (IDictionary)thongtin["data"];
                                if(passqua.Contains("state")){
                                    int state = int.Parse(passqua["state"].ToString());
                                    if(state == 1 )
                                    {
                                        IList messages = (IList)thongtin["messages"];
                                        string loi = messages[0].ToString();
                                        Debug.Log(loi);
                                        ModalDialogInstance.Init().Show("THÔNG BÁO", loi);
                                        MobileCardPanel.SetActive(false);
                                    }
                                }
                                break;
#endregion passqua               
                        }
                    }
                    else if (statusCode == "InsufficientMoney")
                    {
                        // Both non-Ok branches show the first message with a close label; they
                        // differ only in which status matched.
                        IList messages = (IList)thongtin["messages"];
                        string loi = messages[0].ToString();
                        ModalDialogInstance.Init().Show("THÔNG BÁO", loi,"ĐÓNG");
                    }
                    else
                    {
                        IList messages = (IList)thongtin["messages"];
                        string loi = messages[0].ToString();
                        ModalDialogInstance.Init().Show("THÔNG BÁO", loi, "ĐÓNG");
                    }
                }
                else
                {
                    ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
                }
            }));
        }

        /// <summary>
        /// Writes the purchased card's values into the detail texts; price is appended to " VND"
        /// without number formatting, so "50000" becomes "50000 VND".
        /// </summary>
        void SetInfoToCard(string seri, string code, string expired, string price)
        {
            priceCard.text = price + " VND";
            Seri.text = seri;
            Code.text = code;
            Expired.text = expired;
        }

        /// <summary>
        /// Shows entries whose displayed type text equals loaiThe exactly and hides every other
        /// entry. The match is case-sensitive and reads the label text, not a stored code.
        /// </summary>
        void CheckLoaiThe(string loaiThe)
        {
            for (int i = 0; i < ListDoiTheInfo.Count; i++)
            {
                if (ListDoiTheInfo[i].GetComponent<CardDoiThuongInfo>().loaiThe.text == loaiThe)
                {
                    ListDoiTheInfo[i].SetActive(true);
                }
                else
                {
                    ListDoiTheInfo[i].SetActive(false);
                }
            }
        }

        #region  doithuong_btn
        /// <summary>
        /// Each tab button activates its own panel and marker and turns its label yellow. It also
        /// switches the other three panels and markers off and sets their labels to inactiveTabColor.
        /// </summary>
        public void BtnDoiThe_Click()
        {
            // GetData(1) is requested only on the first click; the flag is set whether or not that
            // request succeeds, so later clicks only switch panels.
            if (!this.checkGetDataDoiThe)
            {
                this.GetData(1);
            }
            this.checkGetDataDoiThe = true;
            DoiThePanel.SetActive(true);
            DoiQuaPanel.SetActive(false);
            DaiLyPanel.SetActive(false);
            LichSuPanel.SetActive(false);
            imgActiveDoiThe.SetActive(true);
            imgActiveDoiQua.SetActive(false);
            imgActiveLichSu.SetActive(false);
            imgActiveDaiLy.SetActive(false);
            

            txtDoiThe.color = Color.yellow;
            txtDoiVatPham.color = inactiveTabColor;
            txtLichSu.color = inactiveTabColor;
            txtDaily.color = inactiveTabColor;
        }
        public void BtnDaiLy_Click()
        {
            // The broker list is likewise requested only on the first open of this tab.
            if (!this.checkGetDataDaily)
            {
                GetData(5);
            }
            this.checkGetDataDaily = true;
            DoiThePanel.SetActive(false);
            DaiLyPanel.SetActive(true);
            DoiQuaPanel.SetActive(false);
            LichSuPanel.SetActive(false);
            imgActiveDaiLy.SetActive(true);
            imgActiveDoiThe.SetActive(false);
            imgActiveDoiQua.SetActive(false);
            imgActiveLichSu.SetActive(false);

            txtDaily.color = Color.yellow;
            txtDoiVatPham.color = inactiveTabColor;
            txtLichSu.color = inactiveTabColor;
            txtDoiThe.color = inactiveTabColor;
        }

        public void BtnDoiQua()
        {
            // Item offers are fetched on the first open only, following the same pattern as the
            // card tab.
            if (!this.checkGetDataDoiQua)
            {
                this.GetData(2);
            }
            this.checkGetDataDoiQua = true;
            DaiLyPanel.SetActive(false);
            DoiQuaPanel.SetActive(true);
            LichSuPanel.SetActive(false);
            DoiThePanel.SetActive(false);
            imgActiveDoiThe.SetActive(false);
            imgActiveDaiLy.SetActive(false);
            imgActiveDoiQua.SetActive(true);
            imgActiveLichSu.SetActive(false);


            txtDoiThe.color = inactiveTabColor;
            txtDoiVatPham.color = Color.yellow;
            txtLichSu.color = inactiveTabColor;
            txtDaily.color = inactiveTabColor;
        }

        /// <summary>
        /// Unlike the other tabs, history is rebuilt on every open: existing rows are destroyed and
        /// both history requests are sent again.
        /// </summary>
        public void btnLichSu()
        {

            foreach (Transform child in LichSuItemPanel)
            {
                // Destroy removes objects at the end of the frame, so iterating the Transform
                // while queuing them does not change the collection mid-loop.
                Destroy(child.gameObject);
            }
            GetData(3);
            GetData(4);
            this.checkGetDataLichSu = true;
            DoiQuaPanel.SetActive(false);
            DaiLyPanel.SetActive(false);
            DoiThePanel.SetActive(false);
            LichSuPanel.SetActive(true);
            imgActiveDoiThe.SetActive(false);
            imgActiveDaiLy.SetActive(false);
            imgActiveDoiQua.SetActive(false);
            imgActiveLichSu.SetActive(true);

            txtDoiThe.color = inactiveTabColor;
            txtDoiVatPham.color = inactiveTabColor;
            txtDaily.color = inactiveTabColor;
            txtLichSu.color = Color.yellow;
        }



        #endregion
        /// <summary>
        /// Accepts "MB", "VT" or "VN". An unknown code leaves the markers unchanged, but
        /// CheckLoaiThe still hides every card whose type text differs from it.
        /// </summary>
        public void btnProvider_Click(string provider)
        {
            switch (provider)
            {
                case "MB":
                    imgVTselect.SetActive(false);
                    imgVNselect.SetActive(false);
                    imgMBselect.SetActive(true);
                    break;
                case "VT":
                    imgMBselect.SetActive(false);
                    imgVNselect.SetActive(false);
                    imgVTselect.SetActive(true);
                    break;
                case "VN":
                    imgMBselect.SetActive(false);
                    imgVTselect.SetActive(false);
                    imgVNselect.SetActive(true);
                    break;
            }
            this.CheckLoaiThe(provider);
        }
        /// <summary>
        /// Close and Open toggle the given object directly; no tab flags, markers or label colors
        /// change.
        /// </summary>
        public void Close(GameObject go)
        {
            go.SetActive(false);
        }
        public void Open(GameObject go)
        {
            go.SetActive(true);
        }
    }
}
