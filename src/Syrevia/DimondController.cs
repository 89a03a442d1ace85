using UnityEngine;

namespace Syrevia
{
    /// <summary>
    /// The slot game's state flags the HUD checks before leaving the game.
    /// </summary>
    public class DimondController : MonoBehaviour
    {
        public bool isSpining;
        public bool checkDaoVang;
    }
}
