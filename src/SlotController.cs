using UnityEngine;

/// <summary>
/// Holds three card RectTransforms and a speed set in the Inspector. Start and Update do nothing.
/// </summary>
public class SlotController : MonoBehaviour
{
    public RectTransform card1;
    public RectTransform card2;
    public RectTransform card3;
    public float speed = 20;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
