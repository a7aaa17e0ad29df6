using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the on-screen joysticks: a press or drag inside the joystick's rect gives an input of up
/// to 1 on each axis, measured from the background's centre in radii of the background.
/// </summary>
public abstract class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public RectTransform background;
    public RectTransform handle;
    public AxisOptions axisOptions = AxisOptions.Both;

    public float Horizontal { get { return input.x; } }
    public float Vertical { get { return input.y; } }

    private RectTransform baseRect;
    private Vector2 input = Vector2.zero;

    protected virtual void Start()
    {
        baseRect = GetComponent<RectTransform>();
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 radius = background.sizeDelta / 2;
        // The background's centre on screen is its anchored position within the joystick's rect.
        input = (eventData.position - baseRect.anchoredPosition - background.anchoredPosition) / radius;
        HandleInput(input.magnitude, input.normalized, radius, null);
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
        handle.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// magnitude is in radii: past 1 the input is cut back to the edge, e.g. (2,0) gives (1,0).
    /// </summary>
    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude > 1)
        {
            input = normalised;
        }
        if (axisOptions == AxisOptions.Horizontal)
        {
            input = new Vector2(input.x, 0);
        }
        if (axisOptions == AxisOptions.Vertical)
        {
            input = new Vector2(0, input.y);
        }
        handle.anchoredPosition = input * radius;
    }

    /// <summary>
    /// On a screen-space canvas at scale 1, a screen point within this joystick's rect.
    /// </summary>
    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPoint)
    {
        return screenPoint - baseRect.anchoredPosition;
    }
}
