/*
 * Setup writes the Name and Money arguments into the row's two text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class Firend : MonoBehaviour {
    public Text txtName;
    public Text txtMoney;
    public Image Coin;
    public Image Avatar;
    public Image Status;
    public Image Vip;

    public void Setup(string Name,string Money,string coin,string status,string vip,string avatar)
    {
        txtName.text = Name;
        txtMoney.text = Money;
    }



}
