/*
 * Five-star rating widget for the selected level. It loads the stored rating and lets the user set
 * stars by tapping or dragging across the widget. SubmitRateLevel saves a changed, non-zero rating
 * through LevelsManager and logs an analytics event. Pointer handling is wired in Start through an
 * EventTrigger on the same object and follows one pointer id at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RateLevel : MonoBehaviour
{
    public Button buttonStar1;
    public Button buttonStar2;
    public Button buttonStar3;
    public Button buttonStar4;
    public Button buttonStar5;
    [Space]
    public Sprite passiveStar;
    public Sprite activeStar;
    [Space]
    public Canvas canvas;

    private int countStars = 0;
    private RectTransform rt;

    /// <summary>
    /// -1 means no pointer is tracked; otherwise it holds the id of the pointer that pressed first,
    /// and other touches are ignored until that one is released.
    /// </summary>
    int touchId = -1;

    void Start()
    {
        rt = GetComponent<RectTransform>();
        LoadCountStars();

        // Needs an EventTrigger component on this object; drag, down and up entries are added to
        // it here.
        EventTrigger trigger = GetComponent<EventTrigger>();

        // Events here will be scoped to a specific hitbox
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.Drag;
        entry.callback.AddListener((BaseEventData data) => { OnDrag((PointerEventData)data); });
        trigger.triggers.Add(entry);

        EventTrigger.Entry entryDown = new EventTrigger.Entry();
        entryDown.eventID = EventTriggerType.PointerDown;
        entryDown.callback.AddListener((BaseEventData data) => { OnPointerDown((PointerEventData)data); });
        trigger.triggers.Add(entryDown);

        EventTrigger.Entry entryUp = new EventTrigger.Entry();
        entryUp.eventID = EventTriggerType.PointerUp;
        entryUp.callback.AddListener((BaseEventData data) => { OnPointerUp((PointerEventData)data); });
        trigger.triggers.Add(entryUp);
    }

    private void LoadCountStars()
    {
        LevelInfo info = LevelsManager.instance.GetLevelInfo(LevelsManager.instance.selectedLevelId);
        Click(info.rateStars);
    }

    public void Click(int number)
    {
        // countStars is clamped to 0..5, e.g. -2 gives 0 and 7 gives 5; the sprite checks use the
        // raw number, which gives the same stars for out-of-range values.
        countStars = Mathf.Max(Mathf.Min(number, 5), 0);
        ResetStars();
        if (number >= 1) {
            buttonStar1.image.sprite = activeStar;
        }
        if (number >= 2) {
            buttonStar2.image.sprite = activeStar;
        }
        if (number >= 3) {
            buttonStar3.image.sprite = activeStar;
        }
        if (number >= 4) {
            buttonStar4.image.sprite = activeStar;
        }
        if (number >= 5) {
            buttonStar5.image.sprite = activeStar;
        }
    }

    private void ResetStars()
    {
        buttonStar1.image.sprite = passiveStar;
        buttonStar2.image.sprite = passiveStar;
        buttonStar3.image.sprite = passiveStar;
        buttonStar4.image.sprite = passiveStar;
        buttonStar5.image.sprite = passiveStar;
    }

    public void SubmitRateLevel()
    {
        // Zero stars is never submitted, and an unchanged rating skips both saving and analytics.
        if (countStars > 0)
        {
            LevelInfo info = LevelsManager.instance.GetLevelInfo(LevelsManager.instance.selectedLevelId);
            if (info.rateStars != countStars)
            {
                LevelsManager.instance.SetRateStarsForLevel(info, countStars);
                AnalyticsManager.instance.CustomEvent("RateLevel_" + LevelsManager.instance.selectedLevelId, new Dictionary<string, string> {
                    { "AppVersion", Application.version },
                    { "Stars", string.Empty + countStars }
                });
            }
        }
    }

    
    public void OnDrag(PointerEventData data)
    {
        if (touchId != data.pointerId) return;
        Vector2 origin = rt.position;
        // The offset from the widget pivot in screen pixels is divided by the on-screen width
        // (rect width times canvas scale), times 5 plus 0.9, then truncated. With a width of 500
        // at scale 1, a pointer 150 px right of the pivot gives 1.5 + 0.9 = 2.4, so 2 stars.
        Vector2 dir = data.position - origin;
        
        Click((int)(dir.x / (rt.rect.width* canvas.scaleFactor) * 5 + 0.9f));
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (touchId == -1)
        {
            touchId = data.pointerId;
        }
        if (touchId != data.pointerId) return;

        // A press sets the stars from its position at once, without waiting for a drag.
        OnDrag(data);
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (touchId != data.pointerId) return;
        // The release position is applied before the tracked id is freed.
        OnDrag(data);
        touchId = -1;
    }
}
