/*
 * Fills one row's four Text fields. time and user are shown as given, while dat and thang are
 * parsed with double.Parse and formatted through Commons.GetFriendlyNumber, so a non-numeric
 * string throws.
 */
using UnityEngine;
using Syrevia;
using UnityEngine.UI;

public class ItemTopUser : MonoBehaviour {
    public Text txtTime, txtUser, txtDat, txtThang;

    public void SetItemTopUser(string time, string user, string dat, string thang, bool jackpot)
    {
        // A jackpot row appends a second text line under the thang amount, so its font drops from
        // 50 to 45.
        if(jackpot)
        {
            txtThang.fontSize = 45;
            txtThang.text = Commons.GetFriendlyNumber(double.Parse(thang)) + "\n Nổ Hũ";
        }    
        else
        {
            txtThang.fontSize = 50;
            txtThang.text = Commons.GetFriendlyNumber(double.Parse(thang));
            txtThang.text = Commons.GetFriendlyNumber(double.Parse(thang));
        }    
        txtTime.text = time;
        txtUser.text = user;
        txtDat.text = Commons.GetFriendlyNumber(double.Parse(dat));
        
    }
}
