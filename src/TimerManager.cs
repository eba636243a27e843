/*
 * Counts down a game of GameDuration seconds and updates the timer display each frame. When time
 * runs out it hides the timer, spawns the outro as a child, and fills the score spawner with four
 * counts taken from the recorded interactions.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimerManager : MonoBehaviour
{
    public float GameDuration = 120;
    public float GameTimeRemaining;
    bool isRunning = false;
    public TimerVisuals timerVisuals;
    bool timeFinished = false;

    public GameObject outroScene;
    public UIScoreSpawner scoreSpawner;

    // Start is called before the first frame update
    void Start()
    {
        SetTimeSystem();
        StartTimeSystem();
    }

    // Update is called once per frame
    void Update()
    {
        if (isRunning)
        {
            UpdateTimeSystem();
        }
    }

    void SetTimeSystem()
    {
        GameTimeRemaining = GameDuration;
        // Passes the whole seconds left and the elapsed fraction: 90 of 120 seconds left gives 90
        // and 0.25.
        timerVisuals.UpdateVisuals((int)GameTimeRemaining, 1f - (GameTimeRemaining / GameDuration));
    }

    void StartTimeSystem ()
    {
        isRunning = true;
    }

    void UpdateTimeSystem ()
    {
        GameTimeRemaining -= (1f * Time.deltaTime);
        // The clamp makes the remaining time land on exactly 0, so the check below fires.
        // TimeFinished clears isRunning, so it runs only once.
        GameTimeRemaining = Mathf.Clamp(GameTimeRemaining, 0f, GameDuration);
        timerVisuals.UpdateVisuals((int)GameTimeRemaining, 1f - (GameTimeRemaining / GameDuration));

        if(GameTimeRemaining == 0)
        {
            TimeFinished();
        }
    }

    void TimeFinished()
    {
        isRunning = false;
        timeFinished = true;
        bool goodOutro = false;
        timerVisuals.gameObject.SetActive(false);
        GameObject newOutro = Instantiate(outroScene, transform);
        newOutro.transform.SetAsFirstSibling();
        // goodOutro is false here, so SetOutroScene receives true and the angry sections play.
        newOutro.GetComponent<OutroVisuals>().SetOutroScene(!goodOutro);
        // Moved first after the outro, so the score spawner ends up before the outro in sibling
        // order.
        scoreSpawner.transform.SetAsFirstSibling();
        LoadScores();
    }

    void LoadScores()
    {
        // Needs a TaskListManager on this same object.
        List<InteractionObject> interactions = gameObject.GetComponent<TaskListManager>().allInteractions;
        int[] amounts = new int[4];

        foreach (InteractionObject interaction in interactions)
        {
            // Location names are compared exactly, case included. Each interaction adds to at most
            // one count, since the bucket check needs a different interaction type.
            if (interaction.Interaction == Interactions.EInteractionType.DisposeTrash)
            {
                if(interaction.ObjectType.HasFlag(Interactions.EInteractableType.Flammable) && interaction.Location == "Fireplace")
                {
                    amounts[0]++;
                }
                else if (interaction.Location == "OpenWindow")
                {
                    amounts[2]++;
                }
            }
            else if (interaction.Interaction == Interactions.EInteractionType.BreakDebrisBall)
            {
                amounts[1]++;
            }
            if (interaction.Interaction == Interactions.EInteractionType.EmptyBucket && interaction.ObjectType.HasFlag(Interactions.EInteractableType.Liquid) && interaction.Location == "Plants")
            {
                amounts[3]++;
            }
         
        }

        scoreSpawner.SpawnScore("Trash Incinerated", amounts[0].ToString());
        scoreSpawner.SpawnScore("Cleaning accidents???", amounts[1].ToString());
        scoreSpawner.SpawnScore("Trash \"Evacuated\"", amounts[2].ToString());
        scoreSpawner.SpawnScore("Repurposed liquids", amounts[3].ToString());

    }
}
