/*
 * Button handlers for the lucky wheel. They start a spin through VQMMManager and then let
 * RoulleteGamecontrol animate the wheel once VQMMManager's delay flag turns true.
 */
using Syrevia;
using TELRINIA.VQMM;
using UnityEngine;

public class RoulleteButtoncontrol : MonoBehaviour
{
    private VQMMManager vq;
    // Start is called before the first frame update
    void Start()
    {
        // Requires an object named LuckyLoop with a VQMMManager component in the scene.
        vq = GameObject.Find("LuckyLoop").GetComponent<VQMMManager>();
    }
    
    public void ButtonSelect()
    {
        // A spin starts only while the wheel is not animating and vq.quay is true. Flipping quay
        // afterwards blocks a second press.
        if(RoulleteGamecontrol.instance.dkquay == false && vq.quay == true)
        {
            vq.Quay_OnClick();
            gameObject.transform.localScale = new Vector3(0.54f, 0.54f, 0.54f);
            vq.quay = !vq.quay;
            vq.delay = false;
        }
    }
    void Update()
    {
        if (vq.delay == true)
        {
            // Polled every frame, so the animation starts on the first frame after delay turns
            // true. Clearing the flag makes it run once.
            RoulleteGamecontrol.instance.ClickButton();
            vq.delay = false;
            return;
        }
    }

    private void DelayClickButton()
    {
        RoulleteGamecontrol.instance.ClickButton();
    }
    public void ButtonGet()
    {
        RoulleteGamecontrol.instance.panelTB.SetActive(false);
    }
    public void ButtonNext()
    {
        if (RoulleteGamecontrol.instance.dkquay == false && vq.quay == true)
        {
            RoulleteGamecontrol.instance.panelTB.SetActive(false);
            vq.Quay_OnClick();
            vq.quay = !vq.quay;
            vq.delay = false;
        }
    }
    public void ButtonBackClick()
    {
        gameObject.SetActive(false);
    }
}
