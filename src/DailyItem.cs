/*
 * One row of the daily mission list. Setup writes the name and percent text, and CheckDaily
 * decides whether the claim control (Complete100) or the claimed marker (Complete101) is visible.
 * CompleteOnClick posts the user id and QuestId to the bonus endpoint with the user's access
 * token. On an "Ok" reply it reports the reward in a modal dialog, switches the row to the claimed
 * marker and lowers the HUD's mission notification count.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using TELRINIA.UI.Prefaps;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Serialized by JsonUtility into the bonus request body, so the field names become the JSON keys.
/// </summary>
[System.Serializable]
public class MissionJsonBody
{
    public string userId;
    public string missionId;

}


public class DailyItem : MonoBehaviour
{
    public string QuestId;
    public Text txtName;
    public Text txtComplete;
    public GameObject Complete101;
    public GameObject Complete100;
    public Text txtcomplete101;
    public Text _txtComplete101;
    public Text txtcomplete100;


    /// <summary>
    /// complete is a fraction: 0.456 is shown as "45.6%", and only exactly 1 counts as finished in
    /// CheckDaily.
    /// </summary>
    public void Setup(string Id, string text, float complete, bool received)
    {
        QuestId = Id;
        txtName.text = text;
        txtcomplete100.text = "Nhận Thưởng";
        txtcomplete101.text= CheckDaily(complete, received);
        txtComplete.text = string.Format("{0:0.0}", complete * 100f) + "%";
    }

    /// <summary>
    /// Returns the text for txtcomplete101 and toggles the row's objects as a side effect. Below 1
    /// it returns an empty string and leaves the percent text and both markers as the prefab set
    /// them. At 1 it hides the percent text and shows Complete101 when received is true, otherwise
    /// Complete100.
    /// </summary>
    private string CheckDaily(float Complete, bool Received)
    {
        if (Complete == 1f)
        {
            if (Received == false)
            {

                txtComplete.gameObject.SetActive(false);
                Complete100.SetActive(true);
                Complete101.SetActive(false);
                return "Đã Nhận";
            }
            else
            {
                txtComplete.gameObject.SetActive(false);
                Complete100.SetActive(false);
                Complete101.SetActive(true);
                return "Đã Nhận";
            }
        }
        return string.Empty;
    }

    public void CompleteOnClick()
    {
        MissionJsonBody missionJson = new MissionJsonBody()
        {
            userId = TELRINIA.Utility.StaticData.user.userId,
            missionId = QuestId,
        };
        Debug.Log(JsonUtility.ToJson(missionJson));
        StartCoroutine(Syrevia.Commons.PostData("user/receive-daily-mission-bonus", JsonUtility.ToJson(missionJson), TELRINIA.Utility.StaticData.user.accessToken, (www) =>
        {
            if (www.error == null)
            {
                Debug.Log(www.downloadHandler.text);
                // Parses the body with MiniJSON; any statusCode other than "Ok" ends the callback
                // without a message.
                var res = (IDictionary)Json.Deserialize(www.downloadHandler.text);
                var status = res["statusCode"].ToString();
                if (status == "Ok")
                {
                    var data = (IDictionary)res["data"];
                    var bonusAmt = data["bonusAmt"].ToString();
                    var bonusLuckyDrawTurns = data["bonusLuckyDrawTurns"].ToString();
                    // Both values are read as text and parsed with int.Parse. Bonus 500 with 0
                    // turns shows only the coin message, and 500 with 2 turns names both. When
                    // both are 0 no dialog appears, but the row is still marked claimed below.
                    if (int.Parse(bonusLuckyDrawTurns) == 0 && int.Parse(bonusAmt) > 0)
                    {
                        ModalDialogInstance.Init().Show("THÔNG BÁO", "Bạn đã nhận thưởng " + bonusAmt + " Xèng ");
                    }
                    else if (int.Parse(bonusLuckyDrawTurns) > 0 && int.Parse(bonusAmt) > 0)
                    {
                        ModalDialogInstance.Init().Show("THÔNG BÁO", "Bạn đã nhận thưởng " + bonusLuckyDrawTurns + " lượt vòng quay may mắn  và " + bonusAmt + " Xèng ");
                    }
                    else if (int.Parse(bonusLuckyDrawTurns) > 0 && int.Parse(bonusAmt) == 0)
                    {
                        ModalDialogInstance.Init().Show("THÔNG BÁO", "Bạn đã nhận thưởng " + bonusLuckyDrawTurns + " lượt vòng quay may mắn ");
                    }
                    Complete101.SetActive(true);
                    Complete100.SetActive(false);
                    // Each successful claim lowers the HUD badge count by one and then refreshes
                    // the icon.
                    Syrevia.HUDCanvas.Instance.notiNumberNhiemVu -= 1;
                    Syrevia.HUDCanvas.Instance.SetIconNew();
                }
            }
            else
            {
                    ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
                return;
            }
        }));
    }


}
