using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mini3CayPriceButton : MonoBehaviour {
	public bool checkBtnDatCuoc;
	public Sprite ColorTrue;
	public Sprite ColorFalse;
	public double MucDatCuoc;
	public List<GameObject> ListPrice;
	public List<Text> ListButton;
	public static Mini3CayPriceButton Instance;
	Mini3CayCardManager bacay;
    /// <summary>
    /// Every time the panel is enabled, the bet (and the jackpot text's tag) goes back to 200 and
    /// this object becomes the shared Instance.
    /// </summary>
    void OnEnable()
    {
        Instance = this;
        // set mac dinh mt moi lan vao phong
        MucDatCuoc = 200;
        SetColor();
        if (bacay != null)
            bacay.HuTxt.tag = "txtHuMini3Cay_"+MucDatCuoc;
    }
	void Start() {
		bacay = GameObject.FindObjectOfType<Mini3CayCardManager> ();
		// Unity throws when it is given a tag that is not defined in the Tag Manager, so a tag
		// must exist for each bet level.
		bacay.HuTxt.tag = "txtHuMini3Cay_"+MucDatCuoc;
	}

	public void BtnMucTien(int index) {
		// The bet cannot change while a spin is running; ShowPopup then asks for state again at
		// the new level.
		if (bacay.DangQuay)
			return;
		
		MucDatCuoc = double.Parse(ListButton[index].text);
		bacay.ShowPopup ();
		checkBtnDatCuoc = false;
		SetColor ();
		bacay.HuTxt.tag = "txtHuMini3Cay_"+MucDatCuoc;

	}

	public void SetColor(){
		// Only 200, 500 and 1000 switch the highlight; any other level leaves it as it was.
		switch (((int)MucDatCuoc)) {
		case 200:
			ListPrice [0].SetActive (true);
			ListPrice [1].SetActive (false);
			ListPrice [2].SetActive (false);
			break;
		case 500:
			ListPrice [0].SetActive (false);
			ListPrice [1].SetActive (true);
			ListPrice [2].SetActive (false);
			break;
		case 1000:
			ListPrice [0].SetActive (false);
			ListPrice [1].SetActive (false);
			ListPrice [2].SetActive (true);
			break;
		}
	}


}
