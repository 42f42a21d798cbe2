using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The up or down button of a ScrollUI (which links itself here). activeBtn shows or hides it;
/// pressing it scrolls one step.
/// </summary>
public class ScrollButton : MonoBehaviour, IPointerDownHandler
{
    public ScrollUI scrollUI;

    public bool activeBtn
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (activeBtn && scrollUI)
            scrollUI.Scroll(this == scrollUI.btnUp);
    }
}
