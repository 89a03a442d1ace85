/*
 * Shared modal message box reached through Instance(). Every Show overload forwards to the
 * nine-argument Show, which sets the title, message and up to three buttons, then scales the
 * window in from zero. Buttons, ClosePanelTrigger or ClosePanel start Hide, which shrinks and
 * deactivates the window. The running hide is kept in the static cModalPanel so that a later Show
 * can cancel it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class ModalPanel : MonoBehaviour
{
    public Text txtTitle;
    public Text alertText;
    public Button btn1;
    public Button btn2;
    public Button btn3;
    public GameObject background;
    public GameObject bottomPanel;
    public GameObject modalPanelObject;
    public float Opacity;
    public ModelStyle Style;

    public bool isCanvasOverlay;

    /// <summary>
    /// Finds the panel in the scene on first use and caches it in the static field. Unity's
    /// overloaded ! also treats a destroyed panel as missing, so the panel in a new scene is found
    /// again.
    /// </summary>
    public static ModalPanel Instance()
    {
        if (!modalPanel)
        {
            modalPanel = FindObjectOfType(typeof(ModalPanel)) as ModalPanel;
        }

        return modalPanel;
    }

    /// <summary>
    /// Message-only form: it uses the default title and no buttons, so the bottom panel is hidden.
    /// </summary>
    public void Show(string mess)
    {
        Show(mess, string.Empty, true, string.Empty, string.Empty, string.Empty, null, null, null);
    }

    public void Show(string mess, string btnText, UnityAction btnEvent)
    {
        Show(mess, string.Empty, false, btnText, string.Empty, string.Empty, btnEvent, null, null);
    }

    public void Show(string mess, string title)
    {
        Show(mess, title, true, string.Empty, string.Empty, string.Empty, null, null, null);
    }

    public void Show(string mess, string title, bool isShowCloseButton, string btn1Text, UnityAction btn1Event)
    {
        Show(mess, title, isShowCloseButton, btn1Text, string.Empty, string.Empty, btn1Event, null, null);
    }

    public void Show(string mess, string title, bool isShowCloseButton, string btn1Text, string btn2Text, UnityAction btn1Event, UnityAction btn2Event)
    {
        Show(mess, title, isShowCloseButton, btn1Text, btn2Text, string.Empty, btn1Event, btn2Event, null);
    }

    public void Show(string mess, string title, bool isShowCloseButton, string btn1Text, string btn2Text, string btn3Text, UnityAction btn1Event, UnityAction btn2Event, UnityAction btn3Event)
    { 
        // A null or empty message returns before anything changes, leaving any open dialog as it
        // was.
        if (string.IsNullOrEmpty(mess))
            return;

        // Cancels a hide started by ClosePanel or a backdrop tap, so its delayed SetActive(false)
        // cannot close the dialog that is being reopened.
        if (cModalPanel != null)
        {
            StopCoroutine(cModalPanel);
        }

        Syrevia.Waiting.Stop();

        modalPanelObject.SetActive(true);
        modalPanelObject.transform.GetChild(0).localScale = Vector3.zero;

        // A button is shown only when its label is non-empty; when all three are empty, the bottom
        // panel is hidden too.
        bool is1Btn = !string.IsNullOrEmpty(btn1Text);
        bool is2Btn = !string.IsNullOrEmpty(btn2Text);
        bool is3Btn = !string.IsNullOrEmpty(btn3Text);
        bottomPanel.gameObject.SetActive(is1Btn || is2Btn || is3Btn);
        btn1.gameObject.SetActive(is1Btn);
        btn2.gameObject.SetActive(is2Btn);
        btn3.gameObject.SetActive(is3Btn);
        // Opacity replaces only the alpha of the backdrop image and keeps its color.
        Color colorModel = modalPanelObject.GetComponent<Image>().color;
        colorModel.a = Opacity;
        modalPanelObject.GetComponent<Image>().color = colorModel;
        // Each button needs a child named "Image"; otherwise Find returns null and the
        // GetComponent call throws.
        Image imgBtn1 = btn1.transform.Find("Image").GetComponent<Image>();
        imgBtn1.gameObject.SetActive(true);
        Image imgBtn2 = btn2.transform.Find("Image").GetComponent<Image>();
        imgBtn2.gameObject.SetActive(true);
        Image imgBtn3 = btn3.transform.Find("Image").GetComponent<Image>();
        imgBtn3.gameObject.SetActive(true);

        if (!string.IsNullOrEmpty(btn1Text))
        {
            Text txt = btn1.GetComponentInChildren<Text>();
            txt.text = btn1Text;
        }

        if (!string.IsNullOrEmpty(btn2Text))
        {
            Text txt2 = btn2.GetComponentInChildren<Text>();
            txt2.text = btn2Text;
        }


        if (!string.IsNullOrEmpty(btn3Text))
        {
            Text txt3 = btn3.GetComponentInChildren<Text>();
            txt3.text = btn3Text;
        }

        // Clearing first stops listeners from piling up over repeated Show calls. The caller's
        // event is added before ClosePanel, so it runs first and then the hide starts. Listeners
        // set up in the Inspector are not removed by RemoveAllListeners.
        btn1.onClick.RemoveAllListeners();
        if (btn1Event != null)
        {
            btn1.onClick.AddListener(btn1Event);
        }
        btn1.onClick.AddListener(ClosePanel);

        btn2.onClick.RemoveAllListeners();
        if (btn2Event != null)
        {
            btn2.onClick.AddListener(btn2Event);
        }
        btn2.onClick.AddListener(ClosePanel);

        btn3.onClick.RemoveAllListeners();
        if (btn3Event != null)
        {
            btn3.onClick.AddListener(btn3Event);
        }
        btn3.onClick.AddListener(ClosePanel);

        if (string.IsNullOrEmpty(title))
        {
            txtTitle.text = "Thông báo".ToUpper();
        }
        else
        {
            txtTitle.text = title.ToUpper();
        }
        
        alertText.text = mess;
        // Moves the panel to the end of its parent's children so that it draws over its siblings.
        transform.SetAsLastSibling();
        StartCoroutine(Syrevia.Commons.MoveObjectToPos(modalPanelObject.transform.GetChild(0).gameObject, modalPanelObject.transform.GetChild(0).position, Vector3.one, 0.3f,true));
    }

    public void ClosePanelTrigger()
    {
        // When any button is showing, only a tap outside the window closes it; when none is
        // showing, any tap closes it. GetWorldCorners puts bottom-left at 0 and top-right at 2.
        // With corners (100,200) and (500,600), a tap at (50,300) closes the window and a tap at
        // (300,400) does not.
        if(btn1.IsActive() || btn2.IsActive() || btn3.IsActive())
        {
            RectTransform rectTransform = modalPanelObject.transform.GetChild(0).GetComponent<RectTransform>();
            // On an overlay canvas the world corners are in screen pixels, so the mouse position
            // is compared directly; otherwise it is converted with the main camera.
            Vector2 localtouch = isCanvasOverlay ? Input.mousePosition : Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3[] corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);

            if (localtouch.x < corners[0].x || localtouch.x > corners[2].x || localtouch.y < corners[0].y || localtouch.y > corners[2].y)
            {
                cModalPanel = StartCoroutine(Hide());
            }
        }
        else
        {
            cModalPanel = StartCoroutine(Hide());
            return;
        }
    }

    public void ClosePanel()
    {
        cModalPanel = StartCoroutine(Hide());
    }

    public IEnumerator Hide()
    {
        modalPanelObject.transform.GetChild(0).localScale = Vector3.one;
        StartCoroutine(Syrevia.Commons.MoveObjectToPos(modalPanelObject.transform.GetChild(0).gameObject, modalPanelObject.transform.GetChild(0).position, Vector3.zero, 0.3f, true));

        // The 0.3-second wait matches the shrink animation before the panel is deactivated.
        yield return new WaitForSeconds(0.3f);
         modalPanelObject.SetActive(false);
    }

    private static Coroutine cModalPanel;
    private static ModalPanel modalPanel;
}
