using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card slot of the mini poker board: face picture, rank and suit images.
/// </summary>
public class MiniPokerCard : MonoBehaviour
{
    public Image HinhDaiDien;
    public Image GiaTri;
    public Image Chat;
}
