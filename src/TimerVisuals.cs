/*
 * Shows a whole-number time and slides a marker along a line between two anchor positions
 * according to a progress fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerVisuals : MonoBehaviour
{
    public RectTransform car;
    public RectTransform startPosition;
    public RectTransform endPosition;
    public Text timeText;

    public void UpdateVisuals(int time, float percentage)
    {
        timeText.text = time.ToString();
        // Moves linearly. For a start of (0,0), an end of (200,0) and a fraction of 0.25, the
        // marker lands at (50,0). Values outside 0 to 1 are not clamped.
        Vector2 posDif = endPosition.anchoredPosition - startPosition.anchoredPosition;
        Vector2 posToSet = startPosition.anchoredPosition;
        posToSet += posDif * percentage;
        car.anchoredPosition = posToSet;
    }
}
