/*
 * Gift menu dialog that pops its window in whenever it is enabled and shrinks it out on close.
 * Show and Hide animate the first child of DialogObject between zero and full scale with
 * Commons.MoveObjectToPos. The other handlers activate sub-panels; for example, dailyQuestion
 * loads its data in its own OnEnable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GifDialog : MonoBehaviour {

    public GameObject DialogObject;

    public GameObject LuckyDraw;
    public GameObject GiftCodePanel;

    public GameObject dailyQuestion;

    void OnEnable()
    {
        this.Show();
    }
    public void Show()
    {
        this.DialogObject.SetActive(true);
        this.DialogObject.transform.GetChild(0).localScale = Vector3.zero;
        StartCoroutine(Syrevia.Commons.MoveObjectToPos(this.DialogObject.transform.GetChild(0).gameObject, this.DialogObject.transform.GetChild(0).position, Vector3.one, 0.3f, true));
    }

    /// <summary>
    /// Waits 0.4 seconds, longer than the 0.3 animation, so the shrink finishes before DialogObject
    /// and this object are deactivated.
    /// </summary>
    public IEnumerator Hide()
    {
        this.DialogObject.transform.GetChild(0).localScale = Vector3.one;
        StartCoroutine(Syrevia.Commons.MoveObjectToPos(this.DialogObject.transform.GetChild(0).gameObject, this.DialogObject.transform.GetChild(0).position, Vector3.zero, 0.3f, true));
        yield return new WaitForSeconds(0.4f);
        this.DialogObject.SetActive(false);
        this.gameObject.SetActive(false);
    }   

    public void CloseOnClick ()
    {
        
        StartCoroutine(this.Hide());
    }
    public void BackOnClick()
    {      
    }


    public void LuckyDrawOnClick ()
    {
        LuckyDraw.SetActive(true);
    }
    public void GiftCodeOnClick ()
    {
        GiftCodePanel.SetActive(true);
    }
    public void IntiveFbOnClick ()
    {
    }
    public void DailyQuestOnClick()
    {
        dailyQuestion.SetActive(true);
    }
    public void ClosePanel(GameObject thisPanel)
    {
        thisPanel.SetActive(false);
    }
}
