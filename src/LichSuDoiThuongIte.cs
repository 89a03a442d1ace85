/*
 * MailContentJson holds a user id, a list of mail ids and an integer state. LichSuDoiThuongIte is
 * one history row. A click acts only when its status text reads "Duyệt"; it then opens the HUD's
 * RelidPanel and copies the row's seri and pass texts into StaticData.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.MiniJSON;
using Syrevia;
using TELRINIA.UI.Prefaps;
using TELRINIA.Utility;
using UnityEngine.Networking;

[SerializeField]
public class MailContentJson
{
    public string userId;
    public System.Collections.Generic.List<string> mailIds;
    public int state;
}

[SerializeField]
public class LichSuDoiThuongIte : MonoBehaviour
{

    public int index;
    public double timeBuy;
    public Text time;
    public Text seri;
    public Text pass;
    public Text itemType;
    public Text status;
    public Text price;
    public Text discribe;
    public GameObject UndoCard;
    public string _transId;
    void Start()
    {
    }

    public void SetButtonByStatus(string status)
    {
    }

    public void item_Onclick()
    {
        if(this.status.text != ("Duyệt"))
        {
            return;
        }

        Syrevia.HUDCanvas.Instance.RelidPanel.SetActive(true);
        StaticData.CARD_SERI = this.seri.text;
        StaticData.CARD_CODE = this.pass.text;
    }
}
