/*
 * Stores a chosen bet amount and player count in PlayerPrefs under SoXu and SoLuongNguoi, the same
 * keys that TELRINIA.UI.Game.TaoBanController writes. The argument is the value itself, and only
 * the listed values are accepted.
 */
using UnityEngine;

public class TaoBanController : MonoBehaviour {

    public void CloseTaoBan(GameObject go)
    {
        go.SetActive(false);
    }

    /// <summary>
    /// Saves index under SoXu only for 0, 20, 50, 100 or 200; any other number leaves the stored
    /// bet unchanged, e.g. SetXu(30) does nothing.
    /// </summary>
    public void SetXu(int index)
    {
        int socu = PlayerPrefs.GetInt("SoXu");
        switch (index)
        {
            case 0:
                PlayerPrefs.SetInt("SoXu", 0);
                // Save writes to disk at once instead of waiting for the application to quit.
                PlayerPrefs.Save();
                Debug.Log(PlayerPrefs.GetInt("SoXu"));
                break;
            case 20:
                PlayerPrefs.SetInt("SoXu", 20);
                PlayerPrefs.Save();
                Debug.Log(PlayerPrefs.GetInt("SoXu"));
                break;
            case 50:
                PlayerPrefs.SetInt("SoXu", 50);
                PlayerPrefs.Save();
                Debug.Log(PlayerPrefs.GetInt("SoXu"));
                break;
            case 100:
                PlayerPrefs.SetInt("SoXu", 100);
                PlayerPrefs.Save();
                Debug.Log(PlayerPrefs.GetInt("SoXu"));
                break;
            case 200:
                PlayerPrefs.SetInt("SoXu", 200);
                PlayerPrefs.Save();
                Debug.Log(PlayerPrefs.GetInt("SoXu"));
                break;
        }
    }

    /// <summary>
    /// Accepts 2, 3, 4, 6 or 10 players and stores the value under SoLuongNguoi; 5 or any other
    /// value is ignored.
    /// </summary>
    public void SetNguoi(int index)
    {
        int socu = PlayerPrefs.GetInt("SoLuongNguoi");
        switch (index)
        {
            case 2:
                PlayerPrefs.SetInt("SoLuongNguoi", 2);
                PlayerPrefs.Save();
                Debug.Log(PlayerPrefs.GetInt("SoLuongNguoi"));
                break;
            case 3:
                PlayerPrefs.SetInt("SoLuongNguoi", 3);
                PlayerPrefs.Save();
                Debug.Log(PlayerPrefs.GetInt("SoLuongNguoi"));
                break;
            case 4:
                PlayerPrefs.SetInt("SoLuongNguoi", 4);
                PlayerPrefs.Save();
                Debug.Log(PlayerPrefs.GetInt("SoLuongNguoi"));
                break;
            case 6:
                PlayerPrefs.SetInt("SoLuongNguoi", 6);
                PlayerPrefs.Save();
                Debug.Log(PlayerPrefs.GetInt("SoLuongNguoi"));
                break;
            case 10:
                PlayerPrefs.SetInt("SoLuongNguoi", 10);
                PlayerPrefs.Save();
                Debug.Log(PlayerPrefs.GetInt("SoLuongNguoi"));
                break;

        }
    }


}
