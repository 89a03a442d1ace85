using UnityEngine;
using UnityEngine.UI;

namespace Syrevia.Game
{
    /// <summary>
    /// One row of the rankings dialog.
    /// </summary>
    public class UserLeaderBoardEntity : MonoBehaviour
    {
        public int UserItemIndex;
        public Text txtUserName;
        public Image avatar;
        public Image imgHuyChuong;
        public Text txtAmt_K;
        public Image imgStarChange;
    }
}
