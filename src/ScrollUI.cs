using UnityEngine;

/// <summary>
/// Vertical scroll of the content this sits on: its local y moves between 0 (top) and maxY, one
/// step per press of btnUp or btnDown. Each button shows only while there is room to move its way.
/// </summary>
public class ScrollUI : MonoBehaviour
{
    public ScrollButton btnUp, btnDown;
    public float maxY;
    public float step = 145f;

    void Awake()
    {
        btnUp.scrollUI = this;
        btnDown.scrollUI = this;
    }

    void Update()
    {
        UpdateButtons();
    }

    /// <summary>
    /// Moves the content one step: up (towards the top, y 0) or down (towards maxY).
    /// </summary>
    public void Scroll(bool up)
    {
        Vector3 pos = transform.localPosition;
        pos.y = Mathf.Clamp(pos.y + (up ? -step : step), 0, Mathf.Max(0, maxY));
        transform.localPosition = pos;
        UpdateButtons();
    }

    void UpdateButtons()
    {
        btnUp.activeBtn = transform.localPosition.y > 0;
        btnDown.activeBtn = transform.localPosition.y < maxY;
    }
}
