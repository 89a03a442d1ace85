using UnityEngine;

/// <summary>
/// Spin timer of one card. The manager sets time = timeToLoop (seconds, above 1); each physics
/// step runs it down and it stops at exactly 1 for one step and then at exactly 0, which the
/// managers test with ==.
/// </summary>
public class CardANimation : MonoBehaviour
{
    public float time;
    public float timeToLoop = 2f;

    void FixedUpdate()
    {
        if (time <= 0)
        {
            return;
        }
        float next = time - Time.fixedDeltaTime;
        if (time > 1 && next <= 1)
        {
            time = 1;
        }
        else
        {
            time = next > 0 ? next : 0;
        }
    }
}
