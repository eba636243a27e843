/*
 * Creates a score row under this transform and sets its name and score text.
 */
using UnityEngine;

public class UIScoreSpawner : MonoBehaviour
{
    public GameObject UIScorePrefab;

    public void SpawnScore(string name, string score)
    {
        var go = Instantiate(UIScorePrefab, transform);
        go.GetComponent<UIScoreObject>().SetValues(name, score);
    }
}
