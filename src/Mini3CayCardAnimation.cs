/// <summary>
/// Spin timer of a three-card slot; the same as a mini poker card's.
/// </summary>
public class Mini3CayCardAnimation : CardANimation
{
}
