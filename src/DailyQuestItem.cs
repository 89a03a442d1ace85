/*
 * Shows a quest name and an already formatted completion string passed to Setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyQuestItem : MonoBehaviour {

    public Text txtName;
    public Text txtCompelete;

    public void Setup (string text, string compelete)
    {
        txtName.text = text;
        txtCompelete.text = compelete;
    }



}
