/*
 * Drives the top-up panel, switching between card, SMS, broker-list and in-app purchase tabs by
 * toggling GameObjects and coloring the active tab's label yellow. On enabling, napthe opens the
 * first enabled method from the StaticData flags, and Btn(1) preselects a card. The card tab then
 * posts userId, cardType, serial and code through OnClickLid. Broker and SMS entries are fetched
 * from the server and built from prefabs. The SMS links are also kept in sms, so each entry's
 * button can open a prefilled sms: link by index.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Syrevia;
using TELRINIA.Entities;
using TELRINIA.UI.Prefaps;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;




/// <summary>
/// JsonUtility.ToJson serializes this in OnClickLid, so each field name becomes a key of the
/// deposit request; renaming one changes what the server receives.
/// </summary>
[System.Serializable]
public class LidJsonBody
{
    public string userId, cardType, serial, code;
}

public class SelectType : MonoBehaviour
{
    /// <summary>
    /// This choice is 1-based. Btn and SetCardType expect 1 to 3, both for indexing listCard and
    /// ListPrice and for picking the cardType code.
    /// </summary>
    private int SelectCard = 0;
    public List<Image> ListPrice;
    public Text txtSeri, txtPass;
    /// <summary>
    /// Card type code sent as cardType. It stays empty until SetCardType maps a selection.
    /// </summary>
    private string cardTypeCode = string.Empty;
    public InputField inputSeri, inputPass;
    public Text txtReport;
    public GameObject selectTypeC, seriPass;
    public List<GameObject> listCard;
    public GameObject napthePanel, DaiLyItem;
    public Transform PanelItemDaiLy;
    /// <summary>
    /// checkSelectCard starts true and is cleared only by Btn, and OnClickLid refuses to send while
    /// it is true. loadListDaiLy records that open_DaiLy has already fetched the broker list.
    /// </summary>
    bool checkSelectCard = true, loadListDaiLy = false;
    public GameObject SMSItem, SMSpanel, DaiLyPanel, btnNap, SMSSendMess;
    public GameObject imgCardSelect, imgSMSSelect, imgDaiLySelect, imgIAPSelect;
    public GameObject btnNapThe, btnSMS, btnDaiLy, panelDaiLy;
    public GameObject btnIAP, panelIAP;
    public Text Visa, Card, DaiLy, IAP;
    public GameObject SelectNap;
    /// <summary>
    /// Set only after a successful SMS list response, so a failed fetch lets the next GetSMS call
    /// try again, and a loaded list is not requested again.
    /// </summary>
    bool smsListLoaded = false;
    private string CuPhapGuiSMS = string.Empty;
    /// <summary>
    /// Scratch array for the split id of the entry currently being read; only its second part is
    /// used.
    /// </summary>
    string[] TongDaiSMS;
    /// <summary>
    /// Filled by GetSMS with one "recipient?body=text" string per SMS item, in the same order the
    /// item buttons are built, so btnSMSClick's index picks the matching entry.
    /// </summary>
    private List<string> sms = new List<string>();
    /// <summary>
    /// cardTypeCode is cleared first so a code from an earlier opening never carries over. Btn(1) then
    /// preselects the first card, giving cardType "MB" unless the player picks another.
    /// </summary>
    private void OnEnable()
    {
        cardTypeCode = string.Empty;
        resetCard();
        // In review mode napthe is skipped and SelectNap is hidden, so no payment tab is switched
        // on here.
        if (!TELRINIA.Utility.StaticData.APP_IN_REVIEW)
        {
             napthe();
        }
        else
        {
            SelectNap.SetActive(false);
       

        }
        CuPhapGuiSMS = string.Empty;
        Btn(1);
        // The serial and code stored in StaticData are refilled. OnDisable clears isRelid, so the
        // refill applies to one opening only.
        if (TELRINIA.Utility.StaticData.isRelid)
        {
            inputSeri.text= TELRINIA.Utility.StaticData.CARD_SERI;
            inputPass.text = TELRINIA.Utility.StaticData.CARD_CODE;
        }
    }
    /// <summary>
    /// Hides the card, SMS-send, broker and IAP buttons and the card selection widgets, while
    /// panelIAP is left shown.
    /// </summary>
    public void hide_popup()
    {
        btnDaiLy.SetActive(false);
        btnNap.SetActive(false);
        SMSSendMess.SetActive(false);
        btnIAP.SetActive(false);
        panelIAP.SetActive(true);
        selectTypeC.SetActive(false);
        seriPass.SetActive(false);
        btnNap.SetActive(false);
        imgCardSelect.SetActive(false);
        btnNapThe.SetActive(false);
        btnSMS.SetActive(false);
        imgIAPSelect.SetActive(false);
    }
    /// <summary>
    /// Also runs when backOnclick deactivates the panel, so entered serial and code text does not
    /// show on the next opening.
    /// </summary>
    void OnDisable()
    {
        inputSeri.text = string.Empty;
        inputPass.text = string.Empty;
        TELRINIA.Utility.StaticData.isRelid = false;
    }
    /// <summary>
    /// Card is 1-based: Btn(2) shows listCard[1], brightens ListPrice[1] and sets cardTypeCode to "VT". It
    /// must be within 1..listCard.Count or the list indexing throws.
    /// </summary>
    public void Btn(int Card)
    {
        SelectCard = Card;
        checkSelectCard = false;
        // SetCardType reads SelectCard, so it must run after the field is stored. resetCard then
        // dims every card before the chosen one is brought back to full alpha.
        SetCardType();
        resetCard();
        listCard[Card - 1].SetActive(true);
        ListPrice[Card - 1].color = new Color(1, 1, 1, 1);
        Debug.Log(checkSelectCard);
    }
    /// <summary>
    /// Hides every card and sets each price image to 70% opacity. ListPrice must have at least as
    /// many entries as listCard, since both are indexed by the same i.
    /// </summary>
    void resetCard()
    {
        for (int i=0;i<listCard.Count;i++)
        {
            listCard[i].SetActive(false);
            ListPrice[i].color = new Color(1, 1, 1, 0.7f);
        }
    }

    /// <summary>
    /// Opens the first enabled payment method in a fixed priority: card charge, then SMS, then
    /// in-app purchase, then broker list. CARD_CHARGE_ENABLE and SMS_ENABLE are compared with 1,
    /// while IAP_ENABLE and BROKER_ENABLE are booleans. With none enabled, no object is changed.
    /// </summary>
    public void napthe()
    {
        if (StaticData.CARD_CHARGE_ENABLE == 1)
        {

            napthePanel.SetActive(true);
            imgCardSelect.SetActive(true);
            imgSMSSelect.SetActive(false);
            imgDaiLySelect.SetActive(false);
            imgIAPSelect.SetActive(false);
            selectTypeC.SetActive(true);
            seriPass.SetActive(true);
            btnNap.SetActive(true);
            SMSSendMess.SetActive(false);
            panelIAP.SetActive(false);
            DaiLyPanel.SetActive(false);
            Visa.color = Color.white;
            Card.color = Color.yellow;
            DaiLy.color = Color.white;
            IAP.color = Color.white;
        }
        else if (StaticData.SMS_ENABLE == 1)
        {
            // GetSMS sets most of the same objects itself and starts the list fetch if needed. The
            // lines below repeat that and also hide napthePanel, which GetSMS leaves alone.
            GetSMS();
            napthePanel.SetActive(false);
            imgCardSelect.SetActive(false);
            imgSMSSelect.SetActive(true);
             imgDaiLySelect.SetActive(false);
            imgIAPSelect.SetActive(false);
            selectTypeC.SetActive(false);
            seriPass.SetActive(false);
            btnNap.SetActive(false);
            SMSSendMess.SetActive(true);
            panelIAP.SetActive(false);
            DaiLyPanel.SetActive(false);
            Visa.color = Color.yellow;
            Card.color = Color.white;
            DaiLy.color = Color.white;
            IAP.color = Color.white;
        }
        else if (StaticData.IAP_ENABLE)
        {
            napthePanel.SetActive(false);
            imgCardSelect.SetActive(false);
            imgSMSSelect.SetActive(false);
            imgDaiLySelect.SetActive(false);
            imgIAPSelect.SetActive(true);
            selectTypeC.SetActive(false);
            seriPass.SetActive(false);
            btnNap.SetActive(false);
            SMSSendMess.SetActive(false);
            panelIAP.SetActive(true);
            DaiLyPanel.SetActive(false);
            Visa.color = Color.white;
            Card.color = Color.white;
            DaiLy.color = Color.white;
            IAP.color = Color.yellow;
        }
        else if (StaticData.BROKER_ENABLE)
        {
            // Only starts the request. Its rows arrive later in the callback, after the broker
            // panel has been shown below.
            get_list_DaiLy();
            napthePanel.SetActive(false);
            imgCardSelect.SetActive(false);
            imgSMSSelect.SetActive(false);
            imgDaiLySelect.SetActive(true);
            imgIAPSelect.SetActive(false);
            selectTypeC.SetActive(false);
            seriPass.SetActive(false);
            btnNap.SetActive(false);
            SMSSendMess.SetActive(false);
            panelIAP.SetActive(false);
            DaiLyPanel.SetActive(true);
            Visa.color = Color.white;
            Card.color = Color.white;
            DaiLy.color = Color.yellow;
            IAP.color = Color.white;
        }
    }

    /// <summary>
    /// Requests the broker list with the client's buildInfo. When the callback reports no error
    /// (null or empty), it adds one DaiLyItem row under PanelItemDaiLy per entry of data. Nothing
    /// here removes rows already present, so each successful call appends after them. A failed
    /// request shows a connection error dialog.
    /// </summary>
    public void get_list_DaiLy()
    {
        var clientInfo = new ClientInfo();
        var buildInfo = clientInfo.buildInfo;
        Dictionary<string, string> dData = new Dictionary<string, string>()
        {
          {
            "buildInfo",
            buildInfo
          }
        };
        StartCoroutine(Commons.GetDataAPI(Commons.URLEndpoint.Main, "cms/get-brokers-list", dData, www =>
        {
            if (www.error == null || www.error == string.Empty)
            {
                Debug.Log(www.downloadHandler.text);
                IDictionary dictionary = (IDictionary)Json.Deserialize(www.downloadHandler.text);
                var datalist = (IList)dictionary["data"];
                // A null data value adds no rows.
                if (datalist != null)
                {
                    for (int i = 0; i < datalist.Count; i++)
                    {
                         
                        IDictionary dictionary2 = (IDictionary)datalist[i];
                        // Example: the third entry, i = 2, is labeled "3".
                        string i_pos = (i + 1).ToString();
                        string name = dictionary2["name"].ToString();
                        string phone = dictionary2["phone"].ToString();
                        string address = dictionary2["address"].ToString();
                        string fb = dictionary2["fbLink"].ToString();
                        GameObject DaiLyitem = Instantiate(DaiLyItem, transform.position, Quaternion.identity);
                        // The row's Text children are filled by their order in
                        // GetComponentsInChildren: position, name, phone, address, fbLink. The
                        // prefab needs at least five Text components in that order.
                        DaiLyitem.GetComponentsInChildren<Text>()[0].text = i_pos;
                        DaiLyitem.GetComponentsInChildren<Text>()[1].text = name;
                        DaiLyitem.GetComponentsInChildren<Text>()[2].text = phone;
                        DaiLyitem.GetComponentsInChildren<Text>()[3].text = address;
                        DaiLyitem.GetComponentsInChildren<Text>()[4].text = fb;
                        // With worldPositionStays false, the row keeps its local layout values
                        // under the new parent instead of the world position it was instantiated
                        // at.
                        DaiLyitem.transform.SetParent(PanelItemDaiLy, false);
                    }
                }
            }
            else
            {
                ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
                return;
            }
        }));
    }

    /// <summary>
    /// Fetches the broker list only on the first call, because loadListDaiLy is set just after,
    /// then highlights the broker tab and shows its panel.
    /// </summary>
    public void open_DaiLy()
    {
        if (!loadListDaiLy)
       {
            get_list_DaiLy();
        }
        napthePanel.SetActive(false);
        loadListDaiLy = true;
        imgCardSelect.SetActive(false);
        imgSMSSelect.SetActive(false);
        imgDaiLySelect.SetActive(true);
        imgIAPSelect.SetActive(false);
        SMSSendMess.SetActive(false);
        DaiLyPanel.SetActive(true);
        panelIAP.SetActive(false);
        Visa.color = Color.white;
        Card.color = Color.white;
        DaiLy.color = Color.yellow;
        IAP.color = Color.white;
    }

    /// <summary>
    /// Highlights the in-app purchase tab, shows panelIAP, and hides the SMS-send and broker
    /// panels.
    /// </summary>
    public void open_IAP()
    {
        imgCardSelect.SetActive(false);
        imgSMSSelect.SetActive(false);
        imgDaiLySelect.SetActive(false);
        imgIAPSelect.SetActive(true);
        SMSSendMess.SetActive(false);
        DaiLyPanel.SetActive(false);
        panelIAP.SetActive(true);
        Visa.color = Color.white;
        Card.color = Color.white;
        IAP.color = Color.yellow;
        DaiLy.color = Color.white ;
    }

    /// <summary>
    /// Maps SelectCard to the cardType code: 1 gives "MB", 2 "VT", 3 "VN". Any other value leaves
    /// cardTypeCode unchanged.
    /// </summary>
    void SetCardType()
    {
        switch (SelectCard)
        {
            case 1:
                cardTypeCode = "MB";
                break;
            case 2:
                cardTypeCode = "VT";
                break;
            case 3:
                cardTypeCode = "VN";
                break;
        }
    }
     /// <summary>
     /// Sends a card deposit once serial and code are entered and a card is chosen. Missing text
     /// takes precedence: with an empty field the missing-input message shows even if no card is
     /// chosen, and the card-type message shows only when both fields are filled.
     /// </summary>
     public void OnClickLid()
    {
        if (txtSeri.text.Length == 0 || txtPass.text.Length == 0|| checkSelectCard==true)
        {
            if (txtSeri.text.Length == 0 || txtPass.text.Length == 0)
            {
                StartCoroutine(Commons.showReportText(txtReport, "Bạn chưa nhập Seri hoặc Mã thẻ"));
            }
            else
            {
                StartCoroutine(Commons.showReportText(txtReport, "Bạn chưa chọn loại thẻ cần nạp!!!"));
            }
            Debug.Log(cardTypeCode);
        }
        else
        {
            StartCoroutine(Commons.showReportText(txtReport, "Vui lòng đợi trong ít phút"));
            LidJsonBody lid = new LidJsonBody
            {
                userId = StaticData.user.userId,
                cardType = cardTypeCode,
                serial = txtSeri.text,
                code = txtPass.text,
            };

            Debug.Log(lid.cardType);
            // The body is the JSON form of lid, and the request carries the user's accessToken.
            StartCoroutine(Commons.PostData("/depo/deposit-card",JsonUtility.ToJson(lid), StaticData.user.accessToken, www =>
            {
                if (www.error == null)
                {
                    Debug.Log(www.downloadHandler.text);
                    IDictionary jsonData = Json.Deserialize(www.downloadHandler.text) as IDictionary;
                    string errorcode = jsonData["statusCode"].ToString();
                    if (errorcode == "Ok")
                    {
                        IDictionary data = (IDictionary)jsonData["data"];
                        // balance and newVipLevel are parsed as doubles. A non-numeric value makes
                        // double.Parse throw inside the callback, before the inputs are cleared.
                        double balance = double.Parse(data["balance"].ToString());
                        double newVipLevel = double.Parse(data["newVipLevel"].ToString());
                        inputSeri.text = string.Empty;
                        inputPass.text = string.Empty;
                        txtReport.text = null;
                    }
                    else {
                         IDictionary jsonData1= Json.Deserialize(www.downloadHandler.text) as IDictionary;
                         IList recordMessage = (IList)jsonData["messages"];
                        // Any status other than "Ok" shows the first entry of messages in a
                        // dialog, unless StaticData.CheckModalDialog is set. An empty list shows
                        // nothing.
                        if (recordMessage.Count > 0)
                        {
                             Debug.Log(recordMessage[0]);
                            string reson = recordMessage[0].ToString();
                            if (!StaticData.CheckModalDialog)
                                ModalDialogInstance.Init().Show("LỖI KẾT NỐI", reson);
                         }
                        return;
                    }
                }
                else if(!StaticData.CheckModalDialog)
                {
                    return;
                }
                else
                {
                    return;
                }
            }));
        }
    }

    /// <summary>
    /// Switches to the SMS tab on every call, but fetches the SMS list only while smsListLoaded is
    /// false. Each entry adds an SMSItem showing smsValue with a VND suffix and targetValue. Its
    /// link is stored in sms at the same index its button passes to btnSMSClick.
    /// </summary>
    public void GetSMS() {
        imgCardSelect.SetActive(false);
        imgSMSSelect.SetActive(true);
        imgDaiLySelect.SetActive(false);
        imgIAPSelect.SetActive(false);
        btnNap.SetActive(false);
        seriPass.SetActive(false);
        selectTypeC.SetActive(false);
        SMSSendMess.SetActive(true);
        DaiLyPanel.SetActive(false);
        panelIAP.SetActive(false);
        Visa.color = Color.yellow;
        Card.color = Color.white;
        DaiLy.color = Color.white;
        IAP.color = Color.white;
        if (smsListLoaded == true)
        {
            return;
        }   
        else
        {
            Dictionary<string, string> dData = new Dictionary<string, string>();
            StartCoroutine(Commons.GetDataAPI(Commons.URLEndpoint.Main, "/depo/get-sms-list", dData, www =>
            {
                if (www.error == null)
                {
                    Debug.Log(www.downloadHandler.text);
                    IDictionary dictionary = (IDictionary)Json.Deserialize(www.downloadHandler.text);
                    IList datalist = (IList)dictionary["data"];
                    Debug.Log(datalist.Count);
                    for (int i = 0; i < datalist.Count; i++)
                    {
                        IDictionary dictionary2 = (IDictionary)datalist[i];
                        string id = dictionary2["id"].ToString();
                        string menhgia = dictionary2["smsValue"].ToString();
                        string cuphap = dictionary2["smsText"].ToString();
                        string quydoi = dictionary2["targetValue"].ToString();
                        // The recipient is the part of the entry's id after its '-', kept with
                        // the entry's body.
                        TongDaiSMS = id.Split('-');
                        // Example: smsText "NAP", userId "u1" and id "A-123" give the sms entry
                        // "123?body=NAP u1". An id with no '-' makes TongDaiSMS[1] throw.
                        var cuphapgui = cuphap + " " + StaticData.user.userId;
                        sms.Add(TongDaiSMS[1] + "?body=" + cuphapgui);
                        GameObject SmsItem = Instantiate(SMSItem);
                        SmsItem.GetComponent<SMSItem>().menhGia.text = Commons.GetFriendlyNumber(double.Parse(menhgia))+" VND";
                        SmsItem.GetComponent<SMSItem>().tienQuyDoi.text = Commons.GetFriendlyNumber(double.Parse(quydoi));
                        // temp copies i because the lambda captures the loop variable itself.
                        // Using i would give every button the loop's final value, datalist.Count.
                        int temp = i;
                        SmsItem.GetComponentInChildren<Button>().onClick.AddListener(() => btnSMSClick(temp));
                        SmsItem.transform.SetParent(SMSpanel.transform, false);
                    }
                    smsListLoaded = true;
                }
                else
                {
                    ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
                    return;
                }
            }));
        }
    }
    /// <summary>
    /// Opens the stored entry as an sms: URI, which hands the recipient and body to the device's
    /// messaging app. index must be within sms, so this relies on the list having loaded.
    /// </summary>
    public void btnSMSClick(int index)
    {
        CuPhapGuiSMS = string.Empty;
        Debug.Log(CuPhapGuiSMS);
        CuPhapGuiSMS = string.Format("sms:{0}", sms[index]);
        Application.OpenURL(CuPhapGuiSMS);
    }

    public void backOnclick()
    {
        gameObject.SetActive(false);
    }
}
