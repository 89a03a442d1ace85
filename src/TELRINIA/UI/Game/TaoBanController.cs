/*
 * Handles option clicks on a create-table screen. A toggle writes its on/off state into the
 * lobby's extension value array. The bet and player-count buttons each clear the highlight on
 * every option in their panel, highlight themselves and store their number in PlayerPrefs. The
 * panels and arrays come from the LobbyController component on the scene object named
 * LobbyController, which must exist when these handlers run; keyExt ties a toggle to its slot in
 * that lobby's key array.
 */
namespace TELRINIA.UI.Game
{
    using UnityEngine;
    using TELRINIA;
    using UnityEngine.UI;

    public class TaoBanController : MonoBehaviour
    {
        public InputField passRoom;
        public Toggle itemCheck;
        public GameObject imgSelect;
        public Text soNguoi;
        public Text soTienCuoc;
        public Text txtCheck;
        public string keyExt;
        public Transform pannelMucCuoc;
        public Transform pannelSoNguoi;

        /// <summary>
        /// Last parsed player count and bet; the values that persist are the ones written to
        /// PlayerPrefs.
        /// </summary>
        int songuoi;
        int tiencuoc;
        bool valueExt;

        public void setKeyExt(string key)
        {
            keyExt = key;
        }

        void Update()
        {
        }

        public void GetCheckBox(bool value)
        {
            if (itemCheck.isOn)
            {
                valueExt = true;
            }
            else if (!itemCheck.isOn)
            {
                valueExt = false;
            }

            // Every index whose key equals keyExt gets the value, so duplicate keys all change and
            // a key with no match changes nothing.
            for (int i = 0; i < GameObject.Find("LobbyController").GetComponent<LobbyController>().arrExtKey.Length; i++)
            {
                if (GameObject.Find("LobbyController").GetComponent<LobbyController>().arrExtKey[i] == keyExt)
                {
                    GameObject.Find("LobbyController").GetComponent<LobbyController>().arrExtVal[i] = valueExt;
                }
            }
        }

        public void CloseTaoBan(GameObject go)
        {
            go.SetActive(false);
        }


        /// <summary>
        /// The money panel is fetched from the lobby on each call, so the highlight reset always
        /// works on its current children.
        /// </summary>
        public void SetXu()
        {
            pannelMucCuoc = GameObject.Find("LobbyController").GetComponent<LobbyController>().panelMoneyCash;
            pannelSoNguoi = GameObject.Find("LobbyController").GetComponent<LobbyController>().panelNunberPeople;
            // Within each option, children named imgSelect are hidden and children named Text turn
            // white.
            foreach (Transform item in pannelMucCuoc)
            {
                foreach (Transform item2 in item)
                {
                    for (int i = 0; i < item.childCount; i++)
                    {
                        if (item2.gameObject.name == "imgSelect")
                        {
                            item2.gameObject.SetActive(false);
                        }
                        if (item2.gameObject.name == "Text")
                        {
                            item2.gameObject.GetComponent<Text>().color = Color.white;
                        }

                    }
                }
            }

            // Highlighting comes after the reset, so this option stays selected even though it was
            // cleared along with the rest.
            soTienCuoc.color = Color.green;
            imgSelect.SetActive(true);
            // int.Parse throws FormatException when the label is not a plain integer, e.g. when it
            // is empty or contains separators like 1,000, and then nothing is saved.
            tiencuoc = int.Parse(soTienCuoc.text);
            int socu = PlayerPrefs.GetInt("SoXu");
            // Saved under SoXu, the same key that the global-namespace TaoBanController's SetXu
            // writes.
            PlayerPrefs.SetInt("SoXu", tiencuoc);
            PlayerPrefs.Save();
            Debug.Log(PlayerPrefs.GetInt("SoXu"));
        }


        /// <summary>
        /// Same flow as SetXu, but for the player-count panel, and the value is stored under
        /// SoLuongNguoi.
        /// </summary>
        public void SetNguoi()
        {
            pannelMucCuoc = GameObject.Find("LobbyController").GetComponent<LobbyController>().panelMoneyCash;
            pannelSoNguoi = GameObject.Find("LobbyController").GetComponent<LobbyController>().panelNunberPeople;
            foreach (Transform item in pannelSoNguoi)
            {
                foreach (Transform item2 in item)
                {
                    for (int i = 0; i < item.childCount; i++)
                    {
                        if (item2.gameObject.name == "imgSelect")
                        {
                            item2.gameObject.SetActive(false);
                        }
                        if (item2.gameObject.name == "Text")
                        {
                            item2.gameObject.GetComponent<Text>().color = Color.white;
                        }

                    }
                }
            }
            soNguoi.color = Color.green;
            imgSelect.SetActive(true);
            // The same parse rule applies here: non-integer label text throws before anything is
            // saved.
            songuoi = int.Parse(soNguoi.text);
            int socu = PlayerPrefs.GetInt("SoLuongNguoi");
            PlayerPrefs.SetInt("SoLuongNguoi", songuoi);
            PlayerPrefs.Save();
            Debug.Log(PlayerPrefs.GetInt("SoLuongNguoi"));
        }


    }
}
