/*
 * Redeems a gift code. AcceptOnClick shows a prompt for an empty entry; otherwise it shows a
 * waiting notice. It then posts the user id and code, serialized from GiftCodeJs, to the Blaze
 * gift code endpoint with the access token. The reply decides which modal message appears, and
 * every reply clears the notice text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Networking;
using Syrevia;
using Facebook.MiniJSON;
using TELRINIA.Utility;
using TELRINIA.UI.Prefaps;

[SerializeField]
public class GiftCodeJs

{
    public string userId;
    public string giftCode;
}
public class GiftCode : MonoBehaviour
{
    public InputField Pass;
    public Text txtPass;
    public Text txtNotify;

   
    public void AcceptOnClick ()
    {
       
        // Reads the displayed Text rather than the InputField's own value; whitespace is not
        // trimmed.
        if (txtPass.text == string.Empty)
        {
            txtNotify.text = ("Vui lòng nhập mã Gift Code");
            return;
        }
        else
        {
            txtNotify.text = ("Vui lòng đợi trong ít phút");
            var dataXn = new GiftCodeJs()
            {
                userId = StaticData.user.userId,
                giftCode = txtPass.text,
            };
            StartCoroutine(Syrevia.Commons.PostDataBlaze("/user/do-use-giftcode", JsonUtility.ToJson(dataXn), StaticData.user.accessToken, (www) =>
            {
                if (www.error == null)
                {
                    Debug.Log(www.downloadHandler.text);
                    var res = (IDictionary)Json.Deserialize(www.downloadHandler.text);
                    var status = res["statusCode"].ToString();
                    // Any statusCode other than "Ok" is reported as an invalid or used code, and
                    // only success clears the typed code.
                    if (status == "Ok")
                    {
                        ModalDialogInstance.Init().Show("THÔNG BÁO", "Chúc mừng bạn đã nhận được ... từ GiftCode!!! ");
                        Pass.text = string.Empty;
                        txtNotify.text = string.Empty;
                    }
                    else
                    {
                        ModalDialogInstance.Init().Show("THÔNG BÁO", "Gift code không hợp lệ hoặc đã được sử dụng!!! ");
                        txtNotify.text = string.Empty;
                    }
                }
                else
                {
                        // A transport error leaves the typed code in place so it can be submitted
                        // again.
                        ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
                    txtNotify.text = string.Empty;
                    return;
                }
            }));
        }
    }
}
