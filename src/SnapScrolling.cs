/*
 * Lays out one PanelLevel per chapter under content. Each panel is spaced panelOffset apart, and
 * panel i is centred when content's x equals -i times panelOffset. Pointer down, drag and up move
 * content directly. When the pointer is released the nearest panel becomes activePanel, and Update
 * then eases content toward that panel's posCenter each frame. Tapping a panel calls Choose, which
 * opens the settings only for an unlocked chapter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Chapter select: one PanelLevel per chapter in a row. The player drags the row sideways; on
/// release it snaps to the nearest panel, which becomes the active one.
/// </summary>
public class SnapScrolling : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public PanelLevel prefab_panel;
    public Transform content;
    public GameObject settingsGameParams;

    public Text txt_score;
    public Text txt_time;

    public float panelOffset = 800f;
    public float snapSpeed = 10f;
    public float ChangeImgSpeed = 1f;

    public PanelLevel activePanel;
    public List<PanelLevel> list_panels = new List<PanelLevel>();

    bool dragging;
    Vector2 startPointer;
    float startContentX;

    void OnEnable()
    {
        // The panels are built only once; later enables reuse them.
        if (list_panels.Count == 0)
            LoadPanels();

        // Starts on the last unlocked chapter
        SetActivePanel(Mathf.Clamp(Global.lastFinishChapter, 0, list_panels.Count - 1));
        // On enable, content jumps to the panel at once instead of easing there.
        SetContentX(activePanel.posCenter);
    }

    void LoadPanels()
    {
        for (int i = 0; i < Consts.cntChapters; i++)
        {
            PanelLevel panel = Instantiate(prefab_panel, content);
            panel.id = i + 1;
            panel.snapScrolling = this;
            panel.transform.localPosition = new Vector3(i * panelOffset, 0, 0);
            panel.posCenter = -i * panelOffset;

            for (int level = 1; level <= 5; level++)
                panel.LoadImg(panel.id, level);
            panel.SetScore(i);
            panel.SetTime(i);

            // A tap on the panel chooses its chapter
            Button btn = panel.GetComponent<Button>();
            if (btn)
            {
                // The id is copied to a local because the lambda would otherwise capture the
                // shared loop variable i.
                int id = panel.id;
                btn.onClick.AddListener(() => Choose(id));
            }

            list_panels.Add(panel);
        }
    }

    void Update()
    {
        // Easing pauses while dragging, so it does not fight the pointer.
        if (dragging || activePanel == null)
            return;

        float x = content.localPosition.x;
        if (x != activePanel.posCenter)
        {
            // The factor is capped at 1 so a long frame cannot overshoot. Within 0.5 units the
            // position snaps to the exact end value.
            x = Mathf.Lerp(x, activePanel.posCenter, Mathf.Min(1f, snapSpeed * Time.deltaTime));
            if (Mathf.Abs(x - activePanel.posCenter) < 0.5f)
                x = activePanel.posCenter;
            SetContentX(x);
        }
    }

    public void OnPointerDown(PointerEventData p)
    {
        dragging = true;
        startPointer = p.position;
        startContentX = content.localPosition.x;
    }

    public void OnDrag(PointerEventData p)
    {
        if (!dragging)
            return;

        // With 9 panels, minX is -6400, so content stays between -6400 and 0.
        float minX = -(list_panels.Count - 1) * panelOffset;
        SetContentX(Mathf.Clamp(startContentX + p.position.x - startPointer.x, minX, 0));
    }

    public void OnPointerUp(PointerEventData p)
    {
        if (!dragging)
            return;

        // The release position is applied before snapping, so the snap uses where the pointer
        // actually let go.
        OnDrag(p);
        dragging = false;

        // Snaps to the nearest panel
        int index = (int)System.Math.Round(-content.localPosition.x / panelOffset);
        SetActivePanel(Mathf.Clamp(index, 0, list_panels.Count - 1));
    }

    void SetContentX(float x)
    {
        content.localPosition = new Vector3(x, content.localPosition.y, content.localPosition.z);
    }

    void SetActivePanel(int index)
    {
        activePanel = list_panels[index];
        if (!activePanel.changingImage)
            activePanel.StartCoroutine(activePanel.ChangingImage());

        txt_score.text = Global.langSystem.s_score + ": " + activePanel.score;
        txt_time.text = Global.langSystem.s_time + ": " + activePanel.time;
    }

    /// <summary>
    /// Opens the game settings for an unlocked chapter; a locked one does nothing.
    /// </summary>
    public void Choose(int id)
    {
        // Chapter ids up to lastFinishChapter + 1 are open: with lastFinishChapter 2, ids 1 to 3
        // can be chosen.
        if (Global.lastFinishChapter + 1 < id)
            return;

        Global.temp_NumChapter = id;
        Global.temp_NumLevel = 1;
        settingsGameParams.SetActive(true);
    }
}
