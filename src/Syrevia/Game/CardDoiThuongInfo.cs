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
    }
}
