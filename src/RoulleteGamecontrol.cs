/*
 * Animates a twelve-segment wheel, 30 degrees per segment, toward the segment held in number.
 * ClickButton plans the spin and sets dkquay. FixedUpdate then turns the wheel at a steadily
 * falling speed until it nears the planned angle or six seconds pass. It then snaps the wheel with
 * a bounce tween to 30 times number, fills the prize texts and, after a delay, shows the notice
 * panel. The static instance, set in Start, lets other scripts reach this component.
 */
using DG.Tweening;
using Sfs2X.Core;
using UnityEngine;
using UnityEngine.UI;

public class RoulleteGamecontrol : MonoBehaviour
{
    public GameObject loop;
    public GameObject panelTB; //panel thông báo khi xâu xong
    public GameObject giftDialog;
    public Button btnSelect;
    /// <summary>
    /// ClickButton and Result index entries 0 to 11, so all twelve must be assigned.
    /// </summary>
    public GameObject[] hover = new GameObject[12];
    /// <summary>
    /// True while FixedUpdate is driving a spin. The button handlers refuse to start another spin
    /// during that time.
    /// </summary>
    public bool dkquay;
    public bool dk;
    public int number; //số đc quay ra
    private const float SPEED = 2000; //speed của vòng quay
    private const float TIME_ROTATE = 5.0f;
    public bool clickButton;
    public Text txtCardxu;
    public Text txtTbxu;
    float playtime = 5f;
    float duration;
    int curIndex;
    public static RoulleteGamecontrol instance;

    private float acceleration; //gia toc khi quay vong quay
    private bool isPrepareStop;
    public float angleDistance;
    public float curAngle;
    public float curSpeed;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        dk = true;
    }
    void FixedUpdate()
    {
        if (dkquay == true)
        {
            duration += Time.deltaTime;
            curSpeed = SPEED + acceleration * duration;
            loop.transform.Rotate(Vector3.forward, curSpeed * Time.deltaTime);
            // This test reads the angle from the previous step, because this step's turn is added
            // further below.
            if (curAngle >= angleDistance - 60f ||duration >= 6f)
            {

                Debug.Log("curSpeedNow: " + curSpeed);
                dkquay = false;
                // The tween sets the final angle directly, whatever angle the spin actually
                // reached, so the wheel always comes to rest at 30 times number.
                loop.transform.DOLocalRotate(new Vector3(0, 0, 30*number), 1.5f, RotateMode.Fast).SetEase(Ease.OutBounce).OnComplete(() => 
                {
                    // SetCard fills the texts at once, and Noti follows 1.5 seconds later.
                    Invoke("Noti", 1.5f);
                    SetCard();
                });
            }
            curAngle += curSpeed * Time.deltaTime;
        }
    }


    public void ClickButton()
    {
        if (dkquay == false)
        {
            loop.transform.localRotation=Quaternion.EulerRotation(0, 0, 0);
            for (int i = 0; i < 12; i++)
            {
                hover[i].SetActive(false);
            }
            //tinh toan quay
            curAngle = 0f;
            isPrepareStop = false;
            duration = 0f;
            // Ten full turns plus the target segment: a number of 3 gives 3600 + 90 = 3690
            // degrees.
            angleDistance = 3600 +getAngleByIndex(number);
            // Chosen so the speed reaches zero exactly at angleDistance, using v² = v0² + 2ad. For
            // 3690 degrees, a = −4,000,000 / 7380 ≈ −542, so the wheel would stop after 2000 / 542
            // ≈ 3.7 s, inside the 6 s cap.
            acceleration = -Mathf.Pow(SPEED, 2) / (2 * angleDistance);
            Debug.Log(angleDistance);
            Debug.Log(acceleration);
            dkquay = true;
            clickButton = false;
        }
    }

    int getIndexByAngle(float angle)
    {
        int index = 0;
        for (int i = 0; i < 12; i++)
        {
            // Returns one past the first 30-degree boundary above the angle: 45 gives 3, and any
            // angle of 330 or more leaves 0.
            if (angle < i * 30)
            {
                index = i + 1;
                break;
            }
        }
        return index;
    }
    float getAngleByIndex(int Index)
    {
        return Index * 30;
    }
    void Result()
    {
        for(int i = 0; i < 12; i++)
        {
            if (number == i)
            {
                hover[i].SetActive(true);
            }
        }
    }

    void Noti()
    {
        // A number of 4 skips the panel. The button is made interactable again in either case.
        if (number != 4)
        {
            panelTB.SetActive(true);
        }
        btnSelect.interactable = true;
    }
    void SetCard()
    {
        // Only the values 1 to 12 have a case; any other value leaves the previous texts in place.
        switch (number)
        {
            case 1:
                txtCardxu.text = "100K Xèng";
                txtTbxu.text="Bạn đã quay được 100K Xu";
                break;
            case 2:
                 txtCardxu.text = "1000 Xèng";
                txtTbxu.text = "Bạn đã quay được 1000 Xu";
                break;
            case 3:
                txtCardxu.text = "20.000 Xèng";
                txtTbxu.text = "Bạn đã quay được 20.000 Xu";
                break;
            case 4:
                txtCardxu.text = "Ko trúng";
                txtTbxu.text = "Chúc bạn may mắn lần sau";
                break;
            case 5:
                txtCardxu.text = "150 Xèng";
                txtTbxu.text = "Bạn đã quay được 150 Xu";
                break;
            case 6:
                txtCardxu.text = "100 Xèng";
                txtTbxu.text = "Bạn đã quay được 100 Xu";
                break;
            case 7:
                txtCardxu.text = "300 Xèng";
                txtTbxu.text = "Bạn đã quay được 300 Xu";
                break;
            case 8:
                txtCardxu.text = "Ko trúng";
                txtTbxu.text = "Chúc bạn may mắn lần sau";
                break;
            case 9:
                txtCardxu.text = "10.000 Xèng";
                txtTbxu.text = "Bạn đã quay được 10.000 Xu";
                break;
            case 10:
                txtCardxu.text = "2.000 Xèng";
                txtTbxu.text = "Bạn đã quay được 2.000 Xu";
                break;
            case 11:
                txtCardxu.text = "200 Xèng";
                txtTbxu.text = "Bạn đã quay được 200 Xu";
                break;
            case 12:
                txtCardxu.text = "Thêm lượt";
                txtTbxu.text = "Bạn được nhận thêm 1 lượt quay";
                break;
        }
    }
}
