using UnityEngine;
using UnityEngine.UI;

namespace Syrevia.Game
{
    /// <summary>
    /// One card row of the exchange dialog.
    /// </summary>
    public class CardDoiThuongInfo : MonoBehaviour
    {
        public Text loaiThe;
        public Text menhGia;
        public Text giaTri;
        public string commodityCode;
        public string paidCCY;

        /// <summary>
        /// The row's button: buys this row at the exchange dialog.
        /// </summary>
        public void item_Onclick()
        {
            HUDCanvas.Instance.doiThuongDialog.GetComponent<DoiThuongController>().PostCardData(1, commodityCode, paidCCY);
        }
    }
}
