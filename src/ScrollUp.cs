/*
 * Scrolls this object upward at speed units per second and wraps it between startingY and finalY
 * plus size; each press toggles a pause.
 */
using UnityEngine;

public class ScrollUp : MonoBehaviour
{
    public float speed;
    public float finalY;
    public float size;

    private Vector3 position;
    private float startingY;

    private bool isClicked;

    void Awake()
    {
        isClicked = false;
        startingY = transform.position.y;
    }

    void Update()
    {
        if (isClicked)
            return;

        position = transform.position;
        position.y += Time.deltaTime * speed;

        // Starting at 0 with finalY 100 and size 20, y snaps back to 0 once it passes 120; a
        // negative speed wraps the other way.
        if (position.y - size > finalY)
            position.y = startingY;

        if (position.y < startingY)
            position.y = finalY + size;

        transform.position = position;
    }

    void OnPress()
    {
        isClicked = !isClicked;
    }
}
