using UnityEngine;
using UnityEngine.UI;

namespace Syrevia.Game
{
    /// <summary>
    /// One prize row of the exchange dialog.
    /// </summary>
    public class DoiQuaItem : MonoBehaviour
    {
        public Text LoaiQuaTxt;
        public Text itemValueTxt;
        public Text itemPriceTxt;
        public Image imgItem;
        public string commodityCode;
        public string paidCCY;

        /// <summary>
        /// The row's button: buys this row at the exchange dialog.
        /// </summary>
        public void item_Onclick()
        {
            HUDCanvas.Instance.doiThuongDialog.GetComponent<DoiThuongController>().PostCardData(2, commodityCode, paidCCY);
        }

        public void SetImgByUrl(string url)
        {
            StartCoroutine(Commons.LoadImage(imgItem, url));
        }
    }
}
