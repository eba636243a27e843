/*
 * Fills in the name and score labels of one score row.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScoreObject : MonoBehaviour
{
    public Text nameText;
    public Text scoreText;

    public void SetValues(string name, string score)
    {
        nameText.text = name;
        scoreText.text = score;
    }
}
