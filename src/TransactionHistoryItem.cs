/*
 * Shows one deposit row. SetUp writes the card type, the amount with a "Xu" suffix, and the time
 * read as milliseconds since the Unix epoch, shown in local time as day-month-year above
 * hours:minutes:seconds. Start tints rows with an even UserItemIndex to quarter opacity, so rows
 * alternate.
 */
using Syrevia;
using UnityEngine;
using UnityEngine.UI;

public class TransactionHistoryItem : MonoBehaviour
{
    public int UserItemIndex;
    public Text txtTime;
    public Text txtMoney, txtReson;

    private void Start()
    {
        Debug.Log(UserItemIndex);
        if (UserItemIndex % 2 == 0)
        {
            

            this.GetComponent<Image>().color = new Color(1, 1, 1, 0.25f);
            UserItemIndex++;

        }
    }

    public void SetUp(double Time, double Money, string Reason)
    {
        txtReson.text = Reason;
        txtTime.text =ConvertToDateTime(Time);
        txtMoney.text = Commons.GetFriendlyNumber(Money) + " Xu";
    }

    private string ConvertToDateTime(double ts)
    {
        System.DateTime date;
        System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // Add the timestamp to the epoch.
        date = epoch.AddMilliseconds(ts).ToLocalTime();

        // Return the date.
        return date.ToString("dd-MM-yyyy\n HH:mm:ss");
    }
}
