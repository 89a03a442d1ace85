using UnityEngine;

namespace Syrevia
{
    /// <summary>
    /// Bet chip panel; SelectedValue is the chosen stake.
    /// </summary>
    public class BetManager : MonoBehaviour
    {
        public double SelectedValue;
    }
}
