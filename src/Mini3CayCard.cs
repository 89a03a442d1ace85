/// <summary>
/// A card slot of the three-card game; the same images as a mini poker card.
/// </summary>
public class Mini3CayCard : MiniPokerCard
{
}
