/*
 * Scrolls a row of CompetitiveArea items horizontally and snaps the panel onto one of them. While
 * dragging, Update tracks which item is nearest the anchor; once released, it eases the panel
 * toward -index × itemDistance. EndDrag can step one item further on a quick swipe, and BeginDrag
 * records the starting index and pointer position that EndDrag compares against.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorizontalSnapScroll : MonoBehaviour {
    [SerializeField] private CompetitiveArea[] items;
    [SerializeField] private RectTransform panel;
    [SerializeField] private RectTransform anchor;

    [SerializeField] private float itemDistance;
    private float[] distances;
    private float minDistance;
    private int minItemIndex;

    private bool bDragging;
    private int currIdx;
    private float startDrag;
    private float endDrag;

    // Use this for initialization
    void Start() {
        // Update indexes this array by item, so it relies on items keeping the same length after
        // Start.
        distances = new float[items.Length];
    }

    public void Init(int currentRank) {
        foreach (CompetitiveArea area in items) {
            area.Init(currentRank);
        }
    }

    // Update is called once per frame
    void Update() {
        if (bDragging) {
            minDistance = float.MaxValue;
            for (int i = 0; i < items.Length; i++) {
                distances[i] = Mathf.Abs(anchor.position.x - items[i].rect.position.x);
                if (distances[i] < minDistance) {
                    minDistance = distances[i];
                    minItemIndex = i;
                }
            }
        }

        if (!bDragging) {
            // Moves deltaTime × 20 of the remaining gap each frame, so at 60 fps about a third.
            panel.anchoredPosition = Vector2.Lerp(panel.anchoredPosition, new Vector2(-minItemIndex * itemDistance, panel.anchoredPosition.y), Time.deltaTime * 20);
        }
    }

    public CompetitiveArea GetSelectedArea() {
        return items[minItemIndex];
    }

    public int GetSelectedAreaIndex() {
        return minItemIndex;
    }

    #region BUTTON LISTENERS
    public void BeginDrag() {
        currIdx = minItemIndex;
        startDrag = Input.mousePosition.x;
        bDragging = true;
    }

    public void EndDrag() {
        bDragging = false;
        endDrag = Input.mousePosition.x;
        // If the nearest item hasn't changed, a swipe over 50 pixels moves one item: start 500,
        // end 420 is 80 pixels to the left, giving the next item; the index stays within the
        // array.
        if (minItemIndex == currIdx) {
            if (startDrag > endDrag && startDrag - endDrag > 50) {
                if (minItemIndex + 1 < items.Length) {
                    minItemIndex++;
                }
            } else if (startDrag < endDrag && endDrag - startDrag > 50) {
                if (minItemIndex > 0) {
                    minItemIndex--;
                }
            }
        }
    }
    #endregion
}
