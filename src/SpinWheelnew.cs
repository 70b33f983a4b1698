using UnityEngine;

/// <summary>
/// One ring of a game wheel (outer, middle or inner).
/// A ring that turns on the player loop and stops on the slot `temp`. Its angle is kept in
/// transform.localEulerAngles.z; slot n sits n * 360 / slots degrees clockwise from the pointer.
/// The games set `temp` and call startRotation to spin the ring to the draw, or
/// startRotationImmediate to put it there at once.
/// </summary>
public class SpinWheelnew : MonoBehaviour
{
    /// <summary>
    /// Slot the ring stops on. The games set it just before they start the ring.
    /// </summary>
    public int temp;
    public int slots = 10;
    /// <summary>
    /// Full turns made before the ring settles.
    /// </summary>
    public int turns = 5;

    /// <summary>
    /// The value of the last start call, set once the ring has stopped.
    /// </summary>
    public string result { get; private set; }
    public bool spinning { get; private set; }

    // Ring 1 stops after 5 s, ring 2 after 6 s, ring 3 after 7.6 s: the moments at which the games
    // reveal the outer, middle and inner result.
    private static readonly float[] stopTimes = { 5f, 6f, 7.6f };

    private float startAngle;
    private float endAngle;
    private float duration;
    private float elapsed;
    private string pending;

    public void startRotation(string value, int ring)
    {
        pending = value;
        startAngle = transform.localEulerAngles.z;
        // Clockwise is a falling angle: go round `turns` times, then on to the target slot.
        endAngle = startAngle - Mathf.Repeat(startAngle - SlotAngle(temp), 360f) - turns * 360f;
        duration = stopTimes[Mathf.Min(Mathf.Max(ring, 1), stopTimes.Length) - 1];
        elapsed = 0f;
        spinning = true;
    }

    public void startRotationImmediate(string value, int ring)
    {
        spinning = false;
        SetAngle(SlotAngle(temp));
        result = value;
    }

    void Update()
    {
        if (!spinning)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float t = Mathf.Min(elapsed / duration, 1f);
        // Fast at first, slowing to a stop on the slot.
        float eased = 1f - (1f - t) * (1f - t) * (1f - t);
        SetAngle(Mathf.Lerp(startAngle, endAngle, eased));
        if (t >= 1f)
        {
            spinning = false;
            result = pending;
        }
    }

    private float SlotAngle(int slot)
    {
        return Mathf.Repeat(-slot * 360f / slots, 360f);
    }

    private void SetAngle(float angle)
    {
        transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Repeat(angle, 360f));
    }
}
