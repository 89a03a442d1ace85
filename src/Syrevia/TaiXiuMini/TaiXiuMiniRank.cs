/*
 * Fills and animates a ranking dialog from a SmartFoxServer array. Show starts a coroutine that
 * clears the old rows, builds one row per entry, pads the list to ten rows, scales the dialog in
 * and scrolls to the top. Close_OnClick hides the dialog only when the click lands outside it,
 * through a coroutine that scales it out and then deactivates the panel. Both paths animate the
 * panel's first child, and every row lives under the first child of the content object.
 */
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Syrevia.TaiXiuMini
{
    public class TaiXiuMiniRank : MonoBehaviour
    {
        /// <summary>
        /// Panel that is switched on and off; its first child is the dialog that scales in and out.
        /// </summary>
        [SerializeField]
        public GameObject goRankPanel;
        /// <summary>
        /// Object carrying the ScrollRect; its first child is the parent of every rank row.
        /// </summary>
        [SerializeField]
        public GameObject goRankContent;

        public void Show(ISFSArray rankArray)
        {
            StartCoroutine(show(rankArray));
        }

        IEnumerator show(ISFSArray rankArray)
        {
            goRankPanel.SetActive(true);
            // The dialog starts at zero scale so the tween below can grow it into view.
            goRankPanel.transform.GetChild(0).localScale = Vector3.zero;
            // Destroy takes effect at the end of the frame, so childCount stays fixed while this
            // loop runs and every old row gets removed.
            for (int i = 0; i < goRankContent.transform.GetChild(0).childCount; i++)
            {
                Destroy(goRankContent.transform.GetChild(0).GetChild(i).gameObject);
            }
           
            for (int i = 0; i < rankArray.Size(); i++)
            {
                ISFSObject uData = rankArray.GetSFSObject(i);
                GameObject uItem = (GameObject)Instantiate(Resources.Load("Prefaps/TaiXiu/RankItem"));
                // SetParent keeps world scale by default, so the local scale is reset to one right
                // after.
                uItem.transform.SetParent(goRankContent.transform.GetChild(0));
                uItem.transform.localScale = Vector3.one;

                // Only the first three entries get a medal sprite; from the fourth row on, the
                // icon image is disabled.
                if (i == 0)
                {
                    uItem.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Game/ppup-xephang-1");
                }
                else if (i == 1)
                {
                    uItem.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Game/ppup-xephang-2");
                }
                else if (i == 2)
                {
                    uItem.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Game/ppup-xephang-3");
                }
                else
                {
                    uItem.transform.GetChild(0).GetComponent<Image>().enabled = false;
                }
                
                // The avatar loads in its own coroutine, so the row is shown before the image
                // arrives.
                StartCoroutine(TELRINIA.Utility.Util.LoadAvatar(uItem.transform.GetChild(1).GetChild(0).GetComponent<Image>(), uData.GetUtfString("userAvatar")));
                uItem.transform.GetChild(2).GetComponent<Text>().text = uData.GetUtfString("displayName");
                // N0 adds group separators and drops decimals, e.g. 1234567.8 shows as 1,234,568
                // under an en-US culture.
                uItem.transform.GetChild(3).GetComponent<Text>().text = uData.GetDouble("userCashAffect").ToString("N0");
            }
            // Pads the list with placeholder rows up to ten. With 4 entries, rows 4 to 9 are
            // placeholders; with ten or more entries, none are added.
            for (int i = rankArray.Size(); i < 10; i++)
            {
                GameObject uItem = (GameObject)Instantiate(Resources.Load("Prefaps/TaiXiu/RankItem"));
                uItem.transform.SetParent(goRankContent.transform.GetChild(0));
                uItem.transform.localScale = Vector3.one;

                if (i == 0)
                {
                    uItem.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Game/ppup-xephang-1");
                }
                else if (i == 1)
                {
                    uItem.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Game/ppup-xephang-2");
                }
                else if (i == 2)
                {
                    uItem.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Game/ppup-xephang-3");
                }
                else
                {
                    uItem.transform.GetChild(0).GetComponent<Image>().enabled = false;
                }

                // Placeholder rows hide the avatar and show dashes in place of the name and cash.
                uItem.transform.GetChild(1).GetChild(0).GetComponent<Image>().gameObject.SetActive(false);
                uItem.transform.GetChild(2).GetComponent<Text>().text = "------";
                uItem.transform.GetChild(3).GetComponent<Text>().text = "---.---";
            }
            StartCoroutine(Commons.MoveObjectToLocalPos(goRankPanel.transform.GetChild(0).gameObject, goRankPanel.transform.GetChild(0).localPosition, Vector3.one, fTweenTime: 0.3f, bReverse: false, bLocalTween: true));
            // Waiting one frame lets the destroyed rows disappear and the new rows join the layout
            // before ScrollToTop runs.
            yield return null;
            ScrollRect sr = goRankContent.GetComponent<ScrollRect>();
            ScrollRectExtensions.ScrollToTop(sr);
        }

        public void Close_OnClick()
        {
            // GetWorldCorners fills the corners in the order bottom-left, top-left, top-right,
            // bottom-right, so v[0] and v[2] bound the dialog. A click inside those bounds does
            // nothing.
            RectTransform uRect = goRankPanel.transform.GetChild(0).GetComponent<RectTransform>();
            Vector2 localMousePos = Input.mousePosition;
            Vector3[] v = new Vector3[4];
            uRect.GetWorldCorners(v);
            if (localMousePos.x < v[0].x
                || localMousePos.x > v[2].x
                || localMousePos.y < v[0].y
                || localMousePos.y > v[2].y)
            {
                 StartCoroutine(hide());
            }
        }

        IEnumerator hide()
        {
            // Resetting to full size first means the shrink always starts from scale one.
            goRankPanel.transform.GetChild(0).localScale = Vector3.one;
            StartCoroutine(Commons.MoveObjectToLocalPos(goRankPanel.transform.GetChild(0).gameObject, goRankPanel.transform.GetChild(0).localPosition, Vector3.zero, fTweenTime: 0.3f, bReverse: false, bLocalTween: true));
            // The 0.4 s wait outlasts the 0.3 s tween, so the panel is deactivated only after the
            // dialog has shrunk.
            yield return new WaitForSeconds(0.4f);
            goRankPanel.SetActive(false);
        }
    }
}
