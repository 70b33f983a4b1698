using UnityEngine;

/// <summary>
/// Makes a lobby button's image float up and down. MoveUp picks the direction it starts in, so
/// neighbouring buttons float against each other.
/// </summary>
public class ImageHover : MonoBehaviour
{
    private const float distance = 8f;
    private const float speed = 8f;

    private Vector3 startPosition;
    private float offset;
    private bool up;
    private bool hovering;

    public void MoveUp(bool up)
    {
        if (!hovering)
        {
            startPosition = transform.localPosition;
        }
        this.up = up;
        offset = 0f;
        hovering = true;
    }

    void Update()
    {
        if (!hovering)
        {
            return;
        }

        offset += (up ? speed : -speed) * Time.deltaTime;
        if (Mathf.Abs(offset) >= distance)
        {
            offset = up ? distance : -distance;
            up = !up;
        }
        transform.localPosition = startPosition + new Vector3(0, offset, 0);
    }
}
