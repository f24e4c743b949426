/*
 * Turns a horizontal ScrollRect into a pager whose pages are the content node's children. Start
 * sizes the content to page count times viewport width and anchors each child to an equal slice.
 * Dragging updates CurrentPage from the content offset. Releasing picks a page, nudged by a fling,
 * and sets a snap target that Update eases toward every frame until the next drag begins.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class PagingScroll : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Fling speed in inches per second, because OnEndDrag divides the pixel delta by Screen.dpi
    /// and then by seconds.
    /// </summary>
    private const float FLING_THRESHOLD = 0.3f;

    public event Action OnPageChanged;

    private ScrollRect mScrollRect;
    private RectTransform mContents;
    private float mSnapTargetPosition;
    private bool mIsSnapInProgress;
    /// <summary>
    /// Real time of the last drag event, used to turn the final delta into a speed.
    /// </summary>
    private float mLastTouchEventTimeStamp;
    private int mCurrentPage;

    public int CurrentPage
    {
        get
        {
            return mCurrentPage;
        }

        // Raises OnPageChanged only when the page actually changes, so repeated drag updates on
        // the same page stay silent.
        private set
        {
            if (mCurrentPage == value)
            {
                return;
            }

            mCurrentPage = value;
            if (OnPageChanged != null)
            {
                OnPageChanged();
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Stops the snap so Update does not fight the finger.
        mIsSnapInProgress = false;
        mLastTouchEventTimeStamp = Time.realtimeSinceStartup;
    }

    public void OnDrag(PointerEventData eventData)
    {
        CurrentPage = GetPageIndexFromNormalizedPosition(GetNormalizedScrollPosition());
        mLastTouchEventTimeStamp = Time.realtimeSinceStartup;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        mIsSnapInProgress = true;

        int page = GetPageIndexFromNormalizedPosition(GetNormalizedScrollPosition());

        // Calculate velocity
        float elapsedTime = Time.realtimeSinceStartup - mLastTouchEventTimeStamp;
        // For example, a last delta.x of -30 px at 300 dpi, 0.05 s after the previous drag event,
        // gives -0.1 / 0.05 = -2 inches per second. That is below -0.3, so page + 1 is chosen,
        // clamped to the last page.
        float velocity = eventData.delta.x / Screen.dpi / elapsedTime;
        if (velocity < -FLING_THRESHOLD)
        {
            page = Mathf.Min(page + 1, GetPageCount() - 1);
        }
        else if (velocity > FLING_THRESHOLD)
        {
            page = Mathf.Max(page - 1, 0);
        }

        // Converts the page to ScrollRect's 0 to 1 position; for example, page 2 of 5 gives 2 / 4
        // = 0.5.
        mSnapTargetPosition = (float)page / (GetPageCount() - 1);
        CurrentPage = page;
    }

    private int GetPageIndexFromNormalizedPosition(float normalizedPosition)
    {
        // Rounds position × count to the nearest page, with halves rounding up. With 4 pages, 0.3
        // gives (int)2.4 = 2, then (2 + 1) / 2 = 1, while 0.4 gives (3 + 1) / 2 = 2. Min keeps any
        // overshoot on the last page.
        int index = ((int)(normalizedPosition * GetPageCount() * 2f) + 1) / 2;
        return Mathf.Min(index, GetPageCount() - 1);
    }

    private void Awake()
    {
        mScrollRect = GetComponent<ScrollRect>();
        mContents = mScrollRect.content;
    }

    private void Start()
    {
        ResizeContentsNode();
        ResizeAndRepositionPages();
    }

    /// <summary>
    /// Pinning both x anchors to 0 makes sizeDelta.x an absolute width, so the content becomes
    /// exactly page count times viewport width.
    /// </summary>
    private void ResizeContentsNode()
    {
        Vector2 min = mContents.anchorMin;
        Vector2 max = mContents.anchorMax;
        min.x = 0;
        max.x = 0;
        mContents.anchorMin = min;
        mContents.anchorMax = max;

        Vector2 sizeDelta = mContents.sizeDelta;
        sizeDelta.x = GetPageCount() * GetScrollViewWidth();
        mContents.sizeDelta = sizeDelta;
    }

    private void ResizeAndRepositionPages()
    {
        float pageFraction = 1f / GetPageCount();
        // Children are taken in sibling order; child i covers i / count to (i + 1) / count of the
        // content.
        for (int i = 0; i < GetPageCount(); i++)
        {
            RectTransform page = mContents.GetChild(i) as RectTransform;
            Vector2 min = page.anchorMin;
            Vector2 max = page.anchorMax;
            min.x = i * pageFraction;
            max.x = (i + 1) * pageFraction;
            page.anchorMin = min;
            page.anchorMax = max;
        }
    }

    private float GetScrollViewWidth()
    {
        Vector3[] corners = new Vector3[4];
        mScrollRect.GetComponent<RectTransform>().GetLocalCorners(corners);
        return corners[3].x - corners[0].x;
    }

    private float GetContentsWidth()
    {
        Vector3[] corners = new Vector3[4];
        mContents.GetLocalCorners(corners);
        return corners[3].x - corners[0].x;
    }

    private int GetPageCount()
    {
        return mContents.transform.childCount;
    }

    private float GetNormalizedScrollPosition()
    {
        // Negated because the content moves left as later pages come into view. The result is a
        // fraction of the whole content width, so page i begins at i / count.
        return -(mContents.localPosition.x / GetContentsWidth());
    }

    private void Update()
    {
        if (!mIsSnapInProgress)
        {
            return;
        }

        // Use fraction between 0 and 1
        float normalizedPosition = mScrollRect.horizontalNormalizedPosition;

        // Halve remaining distance every 0.1 second
        normalizedPosition = Mathf.Lerp(mSnapTargetPosition, normalizedPosition, Mathf.Pow(2, -10f * Time.deltaTime));

        // The weight 2^(-10·dt) is about 0.891 at 60 fps. Easing from 0.2 toward a target of 0.5
        // therefore lands at 0.5 − 0.3 × 0.891 ≈ 0.233 on that frame.
        mScrollRect.horizontalNormalizedPosition = normalizedPosition;
    }
}
