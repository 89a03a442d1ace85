/*
 * Holds the mini poker bet as a static singleton read by MiniPokerCardManager, highlights the
 * chosen bet button and retags the pot text for each bet. A bet change calls ShowPopup, whose
 * GetState copies the new bet into the manager and asks the server for that bet's state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PokerPriceButton : MonoBehaviour
{
    public bool checkBtnDatCuoc;
    public double MucDatCuoc;
    public List<Text> ListButton;
    public List<GameObject> ListPrice;
    public static PokerPriceButton Instance;
    MiniPokerCardManager poker;
    public bool checkIsSpining = false;

    private void OnEnable()
    {
        PokerPriceButton.Instance = this;
        // Every enable resets the bet, and the pot text's tag, to 200.
        this.MucDatCuoc = 200;
        SetColor();
        // On the first enable Start has not yet run, so poker is still null; Start sets the tag
        // then.
        if (this.poker != null)
        {
            this.poker.HuTxt.tag = "txtHuMiniPoker_200";
        }
    }
    void Start()
    {
        this.poker = FindObjectOfType<MiniPokerCardManager>();
        this.poker.ShowPopup();
        this.poker.HuTxt.tag = "txtHuMiniPoker_200";
    }

    public void BtnMucTien(int index)
    {
        // Bets cannot change during a spin.
        if (this.poker.DangQuay == true)
        {
            return;
        }

        // The bet is parsed from the button's text, which holds the bet levels LoadState wrote
        // from the server.
        this.MucDatCuoc = double.Parse(this.ListButton[index].text);
        this.poker.ShowPopup();
        this.checkBtnDatCuoc = false;
        this.SetColor();
        // For example, a bet of 1000 gives the tag "txtHuMiniPoker_1000".
        this.poker.HuTxt.tag = string.Format("txtHuMiniPoker_{0}", this.MucDatCuoc);
    }

    public void SetColor()
    {
        // Only 200, 1000 and 2000 get a highlight; any other bet leaves the three highlights as
        // they were.
        switch ((int)this.MucDatCuoc)
        {
            case 200:
                this.ListPrice[0].SetActive(true);
                this.ListPrice[1].SetActive(false);
                this.ListPrice[2].SetActive(false);
                break;
            case 1000:
                this.ListPrice[0].SetActive(false);
                this.ListPrice[1].SetActive(true);
                this.ListPrice[2].SetActive(false);
                break;
            case 2000:
                this.ListPrice[0].SetActive(false);
                this.ListPrice[1].SetActive(false);
                this.ListPrice[2].SetActive(true);
                break;

        }
    }
}
