/*
 * Loads the player's recent card deposits once, when the component starts. It requests them for
 * StaticData.user.userId from the Blaze endpoint with size 10, and builds one
 * TransactionHistoryItem row per returned entry under ListHistory. An empty list adds nothing. A
 * failed request shows a connection error dialog and adds no rows.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Syrevia;
using TELRINIA.UI.Prefaps;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class TransactionHistory : MonoBehaviour
{
    public Transform ListHistory;
    public GameObject TransactionHistoryItem;
    void Start()
    {
        loadData();
    }

    void loadData()
    {
        Dictionary<string, string> dData = new Dictionary<string, string>();
        dData.Add("userId", StaticData.user.userId);
        dData.Add("size", "10");
        StartCoroutine(Commons.GetDataAPI(Commons.URLEndpoint.Blaze, "/user/get-last-card-depo-trans", dData, www =>
        {
            if (www.error == null)
            {
                Debug.Log(www.downloadHandler.text);
                IDictionary dictionary = (IDictionary)Json.Deserialize(www.downloadHandler.text);
                IList list = (IList)dictionary["data"];

                if (list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        IDictionary dictionary2 = (IDictionary)list[i];
                        string cardtype = (dictionary2["cardType"]).ToString();
                        float cardvalue = float.Parse(dictionary2["cardValue"].ToString());
                        double time = double.Parse(dictionary2["time"].ToString());
                        GameObject TransactionHistoryitem = Instantiate(TransactionHistoryItem, transform.position, Quaternion.identity);
                        // UserItemIndex is set right after Instantiate, before the row's Start
                        // runs, so row 1 stays opaque, row 2 is tinted, and so on. cardValue is
                        // parsed as float and widened to double by SetUp. time is passed on as
                        // milliseconds since the epoch.
                        TransactionHistoryitem.GetComponent<TransactionHistoryItem>().UserItemIndex = i + 1;
                        TransactionHistoryitem.GetComponent<TransactionHistoryItem>().SetUp(time, cardvalue, cardtype);
                        TransactionHistoryitem.transform.SetParent(ListHistory, false);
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
}
