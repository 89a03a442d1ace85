/*
 * Fills a leaderboard panel with top slot winners each time it is enabled. OnEnable clears old
 * rows and calls LoadTopUser, which picks a game type from the current level and fetches the list
 * through Commons.GetDataAPI. It then builds one ItemTopUser row per returned entry. OnDisable
 * clears the rows again, so every opening shows a fresh list.
 */
using Facebook.MiniJSON;
using TELRINIA;
using Syrevia;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TELRINIA.UI.Prefaps;
using Scripts.Network;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using TELRINIA.Utility;

public class TopUserControler : MonoBehaviour
{

    public GameObject itemTopUser;
    public Transform panelTopUser;

    public void OnEnable()
    {
        foreach (Transform child in panelTopUser)
        {
            Destroy(child.gameObject);
        }
        LoadTopUser();

    }
    public void OnDisable()
    {
        foreach (Transform child in panelTopUser)
        {
            Destroy(child.gameObject);
        }
    }
    void LoadTopUser()
    {

        Dictionary<string, string> p = new Dictionary<string, string>();
        string scene = AutoFade.GetLevelCurentPlay();
        // Diamond, HoaQua and AiCap map to their own game types, and any other level falls back to
        // SLOT_FRUIT.
        switch (scene)
        {
            case "Diamond":
                p.Add("gameType", "SLOT_DIAMOND");
                Debug.Log("Scene Diamond");
                break;
            case "HoaQua":
                p.Add("gameType", "SLOT_FRUIT");
                Debug.Log("Scene HoaQua");
                break;
            case "AiCap":
                p.Add("gameType", "SLOT_EGYPT");
                Debug.Log("Scene AiCap");
                break;
            default:
                p.Add("gameType", "SLOT_FRUIT");
                break;
        }

        int size = 20;
        p.Add("size", size.ToString());

        StartCoroutine(Commons.GetDataAPI(Commons.URLEndpoint.Blaze, "leader-board/get-top-slot-winners", p, delegate (UnityWebRequest www)
        {
            // A null error counts as success; any error shows the connection dialog instead.
            if (www.error == null)
            {
                Debug.Log("top user" + www.downloadHandler.text);
                // The reply must be a JSON object whose "data" array holds entries with username,
                // betAmt, wonAmt, isJackpot and time.
                IDictionary dict = (IDictionary)Json.Deserialize(www.downloadHandler.text);
                IList lst = (IList)dict["data"];
                Debug.Log("Number Top User: " + lst.Count);
                for (int i = 0; i < lst.Count; i++)
                {
                    IDictionary itemTopUser = (IDictionary)lst[i];
                    GameObject itemNew = Instantiate(this.itemTopUser, transform.position, Quaternion.identity);
                    itemNew.transform.SetParent(panelTopUser, false);
                    string username = itemTopUser["username"].ToString();
                    string betAmt = itemTopUser["betAmt"].ToString();
                    string WonAmt = itemTopUser["wonAmt"].ToString();
                    string isJackpot = itemTopUser["isJackpot"].ToString();
                    bool isHu;
                    // The flag's text goes through bool.TryParse, so "True" or "true" gives true
                    // and anything else false.
                    bool.TryParse(isJackpot, out isHu);
                    double timeD = double.Parse(itemTopUser["time"].ToString());
                    Debug.Log(isJackpot);
                    // time is milliseconds since the Unix epoch; ToLocalTime treats the
                    // unspecified kind as UTC, so 0 shows midnight of 1 January 1970 UTC in local
                    // time, on two lines.
                    DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddMilliseconds(timeD).ToLocalTime();
                    itemNew.GetComponent<ItemTopUser>().SetItemTopUser(dt.ToString("HH:mm:ss\ndd-MM-yyyy"), username, betAmt, WonAmt, isHu);
                }

            }
            else
            {
                ModalDialogInstance.Init().Show("LỖI KẾT NỐI", "Không kết nối được tới máy chủ, mời bạn thử lại sau ít phút!");
            }
        }));
    }
    public void closePopupTopUser()
    {
        // Deactivating runs OnDisable, which removes the rows.
        this.gameObject.SetActive(false);
    }
    private string ConvertToDateTime(double ts)
    {
        // Uses the same epoch conversion as the rows but keeps only the date.
        System.DateTime myDate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0).AddMilliseconds(ts).ToLocalTime();
        return myDate.ToString("dd-MM-yyyy");
    }
}
