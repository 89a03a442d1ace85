/// <summary>
/// Look of a ModalPanel (set in the Inspector).
/// </summary>
public enum ModelStyle
{
    Normal
}
