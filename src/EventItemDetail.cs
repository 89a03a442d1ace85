/*
 * setUpDetail reads the event at index in StaticData.eventInfo, so index must be in range, and
 * shows that event's title, content and downloaded image.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventItemDetail : MonoBehaviour {

    public Image bgItemDetail;
    public Text txtTitelDetail;
   
    public Text txtContentDetail;
    
    public void setUpDetail(int index)
    {
        var content = TELRINIA.Utility.StaticData.eventInfo[index];
        this.txtTitelDetail.text = content.title;
        this.txtContentDetail.text = content.content;
        StartCoroutine(Syrevia.Commons.LoadImage(bgItemDetail, content.image));
    }
}
