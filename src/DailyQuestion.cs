/*
 * Each time the panel is enabled, it requests the user's daily mission state from the main
 * endpoint. For every mission in the data list, it instantiates the DailyQuestItem prefab under
 * PanelItem and fills it through its DailyItem component. CloseOnClick hides the panel and
 * destroys the rows, so the next enable rebuilds the list instead of adding a second copy.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using TELRINIA.UI.Prefaps;
using UnityEngine;
using UnityEngine.Networking;

public class DailyQuestion : MonoBehaviour {
    public Transform PanelItem;
    /// <summary>
    /// Prefab instantiated once per mission; it must carry a DailyItem component, because Setup is
    /// called on that component.
    /// </summary>
    public GameObject DailyQuestItem;

    void OnEnable()
    {
        GetDailyQuestData();
    }

    private void GetDailyQuestData ()
    {
        Dictionary<string, string> parrams = new Dictionary<string, string>();
        parrams.Add("userId", TELRINIA.Utility.StaticData.user.userId);
        StartCoroutine(Syrevia.Commons.GetDataAPI(Syrevia.Commons.URLEndpoint.Main, "user/get-daily-missions-state", parrams, (www) =>
        {
            if (www.error == null)
            {
                Debug.Log(www.downloadHandler.text);
                var res = (IDictionary)Json.Deserialize(www.downloadHandler.text);

                var myMissionList = (IList)res["data"];
                Debug.Log(myMissionList.Count);
                if (myMissionList.Count > 0)
                {
                    for (int i = 0; i < myMissionList.Count; i++)
                    {

                        var myMission = (IDictionary)myMissionList[i];
                        var completeName = myMission["title"].ToString();
                        // Passed on as a fraction, which DailyItem multiplies by 100 for display.
                        var completeJob = float.Parse(myMission["completedPercent"].ToString());
                        var missionId = myMission["missionId"].ToString();
                        // A direct cast, so received must be a JSON true or false.
                        var received = (bool)myMission["received"];
                        var gridItem = Instantiate(this.DailyQuestItem, this.transform.position, Quaternion.identity);
                        gridItem.GetComponent<DailyItem>().Setup(missionId, completeName, completeJob,received);
                        // worldPositionStays false keeps the prefab's local layout values under
                        // the panel.
                        gridItem.transform.SetParent(this.PanelItem, false);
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
    public void CloseOnClick ()
    {
        this.gameObject.SetActive(false);
        
            foreach(Transform transform in this.PanelItem)
            {
                Destroy(transform.gameObject);
            }

    }
}
