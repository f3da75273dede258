/*
 * Horizontal car carousel: one CarCell per CarsManager car is laid out in a row inside the
 * ScrollRect content, padded by half the viewport width on each side so any cell can be centred.
 * After a drag it snaps to a neighbouring or the nearest cell using a 20-unit threshold, and A and
 * D keys step as well. Snapping selects the car, tweens the content over 0.2 s and stores the
 * index in PlayerPrefs, which Start reads to restore the last choice. Each LateUpdate scales every
 * car by its distance from the centre.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollCars : MonoBehaviour
{
    public ScrollRect scroll;

    public CarCell prefabCarCell;

    List<CarCell> cells = new List<CarCell>();

    int currentCellIndex = 0;
    float startXScroll;

    float cellWidth;

    /// <summary>
    /// Half the viewport width; the first cell sits at this x, so content offset 0 centres it.
    /// </summary>
    float startBorder;

    void Start()
    {
        RefreshScroll();

        currentCellIndex = PlayerPrefs.GetInt("ScrollCellIndexCar", 0);
        MoveToCell(currentCellIndex);
    }

    void RefreshScroll()
    {
        // RemoveAllCells destroys every CarCell found in the scene, not only the ones in this
        // scroller.
        RemoveAllCells();

        startBorder = scroll.viewport.rect.width / 2;

        Debug.Log("startBorder = " + startBorder);

        float currentScrollWidth = startBorder;
        float currenScrollHeight = 0;

        foreach (CarInfo info in CarsManager.instance.cars)
        {
            CarCell newCell = Instantiate(prefabCarCell, scroll.content);

            newCell.SetData(info);

            cells.Add(newCell);
            RectTransform newCellRt = newCell.GetComponent<RectTransform>();

            if (newCellRt)
            {
                newCellRt.anchoredPosition = new Vector2(currentScrollWidth, currenScrollHeight);

                // cellWidth ends up as the scaled width of the last cell; the snapping and scaling
                // math treats all cells as this width.
                cellWidth = newCellRt.rect.width * newCellRt.transform.localScale.x;
                currentScrollWidth += cellWidth;
            }
        }

        // Trace: viewport 800 gives startBorder 400; three cells of 200 sit at 400, 600 and 800,
        // the running width reaches 1000, minus 200 is 800, and the content width becomes 1200,
        // leaving startBorder after the last cell.
        currentScrollWidth -= cellWidth;

        scroll.content.sizeDelta = new Vector2(currentScrollWidth + startBorder, scroll.content.sizeDelta.y);
    }

    private void RemoveAllCells()
    {
        CarCell[] cells = FindObjectsOfType<CarCell>();
        foreach (CarCell c in cells)
        {
            DestroyImmediate(c.gameObject);
        }
    }

    public void BeginDrag(BaseEventData data)
    {
        startXScroll = scroll.content.anchoredPosition.x;
    }

    public void OnDrag(BaseEventData data)
    {
    }

    public void EndDrag(BaseEventData data)
    {
        float currentScroll = scroll.content.anchoredPosition.x;
        float delta = 20;

        // Nearest cell to the centre: content x -250 with cellWidth 200 gives 1.25 + 0.5 = 1.75,
        // truncated to 1.
        float newIndexFloat = -currentScroll / cellWidth + 0.5f;
        int newIndex = (int)newIndexFloat;
        Debug.Log("newIndexFloat = " + newIndexFloat + "    newIndex = " + newIndex + "    oldIndex = " + currentCellIndex);

        // If the drag already crossed into another cell, that cell becomes current and the start
        // resets, so the difference below is 0 and the content snaps onto it.
        if (currentCellIndex != newIndex)
        {
            startXScroll = scroll.content.anchoredPosition.x;
            currentCellIndex = newIndex;
        }

        // Content moved right by more than 20 units goes back one cell; moved left goes forward
        // one.
        if (currentScroll - startXScroll > delta)
        {
            MoveToCell(currentCellIndex - 1);
        }
        else if (currentScroll - startXScroll < -delta)
        {
            MoveToCell(currentCellIndex + 1);
        }
        else
        {
            MoveToCell(currentCellIndex);
        }
    }

    public void OnDrop(BaseEventData data)
    {
    }

    void MoveToCell(int index)
    {
        if (index < 0) index = 0;
        if (index >= cells.Count) index = cells.Count - 1;

        currentCellIndex = index;

        CarCell cell = cells[index];
        cell.Selected();
        RectTransform rt = cell.GetComponent<RectTransform>();
        if (rt)
        {
            // The content x that centres the cell is startBorder minus its x; a cell at 600 with
            // startBorder 400 needs content x -200.
            Vector2 posTo = new Vector2(-rt.anchoredPosition.x + startBorder, scroll.content.anchoredPosition.y);
            StartCoroutine(MoveToTime(0.2f, scroll.content.anchoredPosition, posTo));
        }

        PlayerPrefs.SetInt("ScrollCellIndexCar", index);
    }

    IEnumerator MoveToTime(float time, Vector2 fromPos, Vector2 toPos)
    {
        float currentTime = 0;
        do
        {
            // currentTime / time runs from 0 toward 1; the assignment after the loop lands exactly
            // on toPos.
            scroll.content.anchoredPosition = Vector2.Lerp(fromPos, toPos, currentTime / time);
            currentTime += Time.deltaTime;
            yield return null;
        }
        while (currentTime <= time);
        scroll.content.anchoredPosition = toPos;

        yield return null;
    }

    private void Update()
    {
        // Keyboard stepping uses the same clamped MoveToCell as drag snapping.
        if (Input.GetKeyDown(KeyCode.D))
        {
            MoveToCell(currentCellIndex + 1);
        }
        else if (Input.GetKeyDown(KeyCode.A))
        {
            MoveToCell(currentCellIndex - 1);
        }
    }

    private void LateUpdate()
    {
        Vector2 scrollCurPos = scroll.content.anchoredPosition;
        foreach (CarCell cell in cells)
        {
            Vector2 cellPos = cell.GetScrollPosition();
            // Offset from the centre in cell widths: 0 gives scale 1.3, one cell away 0.8, two
            // cells away 0.3.
            float scale = (cellPos.x + scrollCurPos.x - startBorder)  / cellWidth;

            scale = Mathf.Abs(scale);
            scale = 1.3f - scale / 2;

            cell.RefreshScaleCar(scale);
        }
    }
}
