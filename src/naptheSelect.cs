/*
 * Switches between two payment modes. napthe shows selectTypeC and seriPass, and visa hides them.
 * Each swaps the colors of the two labels, so the white label marks the mode just chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class naptheSelect : MonoBehaviour {

    public GameObject selectTypeC;
    public GameObject seriPass;

    public Text Visa;
    public Text Card;

    public void napthe ()
    {
        this.selectTypeC.SetActive(true);
        this.seriPass.SetActive(true);
        this.Visa.color = Color.black;
        this.Card.color = Color.white;
    }
    public void visa ()
    {
        this.seriPass.SetActive(false);
        this.selectTypeC.SetActive(false);
        this.Visa.color = Color.white;
        this.Card.color = Color.black;
    }
    
}
