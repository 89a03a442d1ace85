using System;
using System.Collections;
using Facebook.MiniJSON;
using Syrevia;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
/// <summary>
/// Body of the /user/mail-to-system POST. JsonUtility turns these field names into JSON keys.
/// </summary>
[System.Serializable]
public class SendMessJsonBody
{
    public string userId, subject, body;
}
public class SendMessage : MonoBehaviour
{
    public Text txtHeaderMess, txtContentMess, txtNotify;
    public InputField HeaderMess, ContentMess;
    public void CloseOnClick()
    {
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Allows one message per 120 seconds. PlayerPrefs "Time" holds the Unix seconds of the last
    /// send that is waiting or succeeded, and GetInt gives 0 when it is unset, so the first send
    /// passes. A last send at 1000 and now 1100 gives 100, which is refused.
    /// </summary>
    public void SendOnClick()
    {
        System.DateTime now = System.DateTime.UtcNow;
        System.TimeSpan timeSpan = (now - new System.DateTime(1970, 1, 1));
        int unixTimestamp = (int)timeSpan.TotalSeconds;
        int oldSaveTime = PlayerPrefs.GetInt("Time");
        int elapsed = unixTimestamp - oldSaveTime;
        Debug.Log(elapsed);
        Debug.Log(unixTimestamp);
        // The cooldown is checked before empty content, so its message wins when both apply.
        if (elapsed < 120)
        {
            txtNotify.text = "Bạn mới gửi tin nhắn.Vui lòng đợi ít phút!!!";
        }
        else if (txtContentMess.text == string.Empty)
        {
            txtNotify.text = "Bạn chưa nhập nội dung!!!";
        }
        else
        {
            txtNotify.text = "Vui lòng đợi trong ít phút!!!";
            // Saved before the reply, so presses while it is on its way are refused.
            PlayerPrefs.SetInt("Time", unixTimestamp);
            SendMessJsonBody data = new SendMessJsonBody
            {
                userId = StaticData.user.userId,
                subject = txtHeaderMess.text,
                body = txtContentMess.text,
            };
            StartCoroutine(Commons.PostDataBlaze("/user/mail-to-system", JsonUtility.ToJson(data), StaticData.user.accessToken, www =>
            {
                if (www.error == null)
                {
                    Debug.Log(www.downloadHandler.text);
                    IDictionary jsonData = Json.Deserialize(www.downloadHandler.text) as IDictionary;
                    string errorcode = jsonData["statusCode"].ToString();

                    if (errorcode == "Ok")
                    {
                        txtNotify.text = "Gửi thư thành công!!!";
                    }
                    else
                    {
                        txtNotify.text = "Gửi thất bại.Vui lòng kiểm tra lại!!!";
                        // A failed send does not start the cooldown.
                        PlayerPrefs.SetInt("Time", oldSaveTime);

                    }
                    // Both inputs are cleared on any server reply, including a failure.
                    HeaderMess.text = string.Empty;
                    ContentMess.text = string.Empty;
                }
                else
                {
                    TELRINIA.UI.Prefaps.ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
                    PlayerPrefs.SetInt("Time", oldSaveTime);
                    return;
                }
            }));
        }
    }


}
