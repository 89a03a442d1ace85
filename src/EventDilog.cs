/*
 * Event panel with two views that both read StaticData.eventInfo. goEventItem holds the card list
 * built by addEvents, and goEventItemDetail holds an EventItemDetail for one event. ItemOnClick or
 * LoadEventById switches to the detail view, and backOnClick destroys the last detail and returns
 * to the list. CLoseOnClick empties both containers and hides the panel. addEvents is an
 * IEnumerator and only runs when started as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using TELRINIA.Entities;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class EventDilog : MonoBehaviour
{
    public Transform ListItem;
    public GameObject EventItem;

    public Transform ListItemDetail;
    public GameObject EventItemDetail;
    public GameObject goEventItem;
    public GameObject goEventItemDetail;

    public GameObject back;

    private GameObject ItemDetail;

    IList listData;
    private int _indexDetail;
    private string _EventId = string.Empty;

    /// <summary>
    /// Opens the detail of the first event whose id matches; an id with no match changes nothing.
    /// Unlike ItemOnClick, it does not show the back button.
    /// </summary>
    public void LoadEventById (string EventId)
    {
        _EventId = EventId;
        for (int i=0;i< StaticData.eventInfo.Length; i++)
        {
            var eventInfo = StaticData.eventInfo[i];
            if (eventInfo.id == EventId)
            {
                _indexDetail = i;

                Debug.Log(_indexDetail);

                goEventItem.SetActive(false);

                goEventItemDetail.SetActive(true);

                ItemDetail = Instantiate(this.EventItemDetail, this.transform, false);
                ItemDetail.transform.SetParent(ListItemDetail, false);
                ItemDetail.GetComponent<EventItemDetail>().setUpDetail(_indexDetail);

                _EventId = string.Empty;
                break;
            }
        }
    }

    public void CLoseOnClick()
    {
        foreach (Transform transform in this.ListItemDetail)
        {
            Destroy(transform.gameObject);
        }
        foreach (Transform transform1 in this.ListItem)
        {
            Destroy(transform1.gameObject);
        }
        goEventItemDetail.SetActive(false);
        goEventItem.SetActive(true);
        this.gameObject.SetActive(false);
        back.SetActive(false);
    }
    public System.Collections.IEnumerator addEvents()
    {
        for (int i=0;i< StaticData.eventInfo.Length; i++)
        {

            EventInfo eve= StaticData.eventInfo[i];
            GameObject Item = Instantiate(this.EventItem, this.transform, false);
            Item.transform.SetParent(ListItem, false);
            Button btn = Item.AddComponent<Button>();
            // Copies i so that each listener keeps its own index; otherwise every lambda would
            // read the shared loop variable, which ends at Length.
            var _index = i;
            btn.onClick.AddListener(() =>
            {
                this.ItemOnClick(_index);
            });
            // The two waits space the cards out, so with 4 events the list takes about 0.6 seconds
            // to fill.
            yield return new WaitForSeconds(.05f);
            Item.GetComponent<EventItem>().setUp(eve.image, eve.title, eve.content);
            yield return new WaitForSeconds(.1f);
        }
    }

    public void ItemOnClick(int index)
    {
        goEventItem.SetActive(false);

        goEventItemDetail.SetActive(true);

        back.SetActive(true);

        // Each click instantiates a new detail, and ItemDetail keeps only the latest one for
        // backOnClick to destroy.
        ItemDetail = Instantiate(this.EventItemDetail, this.transform, false);
        ItemDetail.transform.SetParent(ListItemDetail, false);
        Debug.Log(index);
        ItemDetail.GetComponent<EventItemDetail>().setUpDetail(index);
       
    }

    public void backOnClick()
    {
        Destroy(ItemDetail);
        back.SetActive(false);
        goEventItem.SetActive(true);
        goEventItemDetail.SetActive(false);
    }
}
