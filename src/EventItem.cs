/*
 * Fills an event card: it sets the content text and starts a coroutine that loads the image into
 * Bg. The card is then enlarged to 1.2 and the text is placed at y 98. Both are animated with
 * Commons.MoveObjectToLocalPos, passing (1, 1), and the text moves toward y −95 over 0.3.
 */
using TELRINIA.Entities;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.UI;

public class EventItem : MonoBehaviour {
    public Text txtContentEvent;
    public Image Bg;

    public void setUp(string imgUrl,string txtEvents,string txtContent)
    {
        txtContentEvent.text = txtContent;
        StartCoroutine(Syrevia.Commons.LoadImage(Bg, imgUrl));
        this.Bg.gameObject.SetActive(true);
        this.txtContentEvent.gameObject.SetActive(true);
        
        this.txtContentEvent.transform.localPosition = new Vector3(0f, 98f, 0f);
        this.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 0f);
        StartCoroutine(Syrevia.Commons.MoveObjectToLocalPos(this.gameObject, this.transform.localPosition, new Vector3(1f, 1f), 0.3f, true));
        StartCoroutine(Syrevia.Commons.MoveObjectToLocalPos(this.txtContentEvent.gameObject, new Vector3(0f, -95f, 0f), new Vector3(1f, 1f), 0.3f, true));
        
       
    }
    

}
