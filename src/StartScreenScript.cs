/*
 * Lets four players toggle themselves joined on the start screen with their interact buttons. When
 * every entry in players is active a countdown runs, and any player leaving resets it. Reaching
 * zero hides the character visuals and shows the intro story.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartScreenScript : MonoBehaviour
{
    public PlayerStartMenuVisualization[] players;
    public bool isCounting;
    public float countDownAmount;
    public float countDownValue;
    public Text countDownText;
    public GameObject introStory;
    public GameObject characterVisuals;

    // Start is called before the first frame update
    void Start()
    {
        ResetCountDown();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("InteractP1"))
        {
            ChangePlayerState(0);
        }
        if (Input.GetButtonDown("InteractP2"))
        {
            ChangePlayerState(1);
        }
        if (Input.GetButtonDown("InteractP3"))
        {
            ChangePlayerState(2);
        }
        if (Input.GetButtonDown("InteractP4"))
        {
            ChangePlayerState(3);
        }
        if (isCounting)
        {
            CountDown();
        }
    }

    private void ChangePlayerState(int player)
    {  
        // Presses for slots past the array's end are ignored, but the join check still runs. With
        // an empty array no entry is inactive, so any press starts the countdown.
        if(players.Length >= player+1)
        {
            players[player].ChangeActiveState();
        }
        CheckPlayerStates();
    }

    private void CheckPlayerStates()
    {
        bool isAllActive = true;
        foreach(PlayerStartMenuVisualization p in players)
        {
            if(!p.isActive)
            {
                isAllActive = false;
            }
        }

        if(isAllActive)
        {
            StartCountDown();
        }else
        {
            // Only a running countdown is reset, so after it finishes countDownValue stays at 0.
            if (isCounting == true)
            {
                ResetCountDown();
            }
        }
    }

    private void StartCountDown()
    {
        isCounting = true;
    }

    private void CountDown()
    {
        countDownValue -= 1f * Time.deltaTime;
        countDownValue = Mathf.Clamp(countDownValue, 0f, countDownAmount);
        // Shows the truncated value plus one: 2.4 left shows 3 and 0.2 shows 1. The clamp lets the
        // exact zero test below fire.
        countDownText.text = ((int)countDownValue+1).ToString();
        if (countDownValue == 0)
        {
            ContinueToGame();
            isCounting = false;
        }
    }

    private void ResetCountDown()
    {
        isCounting = false;
        countDownValue = countDownAmount;
        countDownText.text = "";
    }

    private void ContinueToGame()
    {
        characterVisuals.SetActive(false);
        introStory.SetActive(true);
        
    }

}
