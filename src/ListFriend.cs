/*
 * Each time the panel is enabled, it requests the user's friend list from the Blaze endpoint, with
 * the user id as a parameter. A successful reply is logged and parsed with MiniJSON, and a failed
 * request shows the connection error dialog. closeOnClick only deactivates the panel, and enabling
 * it again requests the list again.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using TELRINIA.UI.Prefaps;
using UnityEngine;
using UnityEngine.Networking;

public class ListFriend : MonoBehaviour {
    public Transform PanelItem;
    void OnEnable()
    {
        this.LoadFriend();
        
    }

    private void LoadFriend ()
    {
        
        Dictionary<string, string> parrams = new Dictionary<string, string>();
        parrams.Add("userId", TELRINIA.Utility.StaticData.user.userId);
        StartCoroutine(Syrevia.Commons.GetDataAPI(Syrevia.Commons.URLEndpoint.Blaze, "/user/get-friend-list", parrams, (www) =>
        {
            if (www.error == null)
            {
                Debug.Log(www.downloadHandler.text);
                var res = (IDictionary)Json.Deserialize(www.downloadHandler.text);
            }
            else
            {
                    ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");

                return;
            }

        }));
      
        
    }
    public void closeOnClick ()
    {
        this.gameObject.SetActive(false);
    }
}
