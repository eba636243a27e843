/*
 * Runs an intro as a chain of flags checked in Update: it waits for InteractP1 on the call screen,
 * types one section's text letter by letter, pauses, then moves to the next section. After the
 * last section, a final InteractP1 press loads sceneToLoad. LoadSection starts each section by
 * splitting its text into one-character strings in subString, which SetText reveals over time into
 * that section's own Text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class IntroSection
{
    public string text;
    public Sprite motherImage;
    public Text textBox;
}

public class IntroVisuals : MonoBehaviour
{
    public GameObject phone;
    public GameObject introPickupSprite;
    public SpriteRenderer motherVisuals;
    public GameObject finishAButton;

    public List<string> subString = new List<string>();
    public List<IntroSection> sections = new List<IntroSection>();
    public float totalSeconds;
    public float lettersPerSecond = 3f;
    public float timeBetween = 2f;

    public float sectionStarted;
    public int activeSection;
    public bool isCalling = true;
    public bool isWriting = false;
    public bool isWaiting = false;
    public bool isFinished = false;

    public string sceneToLoad = "";
    

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isWriting)
        {
            SetText();
        }

        if (isWaiting)
        {
            WatingFor();
        }

        if (isCalling)
        {
            CallingAnim();
        }
        
        if (isFinished)
        {
            FinishIntro();
        }
    }


    /// <summary>
    /// Entry point of the sequence, since isCalling starts true and the other flags false. At least
    /// one section is needed, as section 0 is loaded at once.
    /// </summary>
    private void CallingAnim()
    {
        if (Input.GetButtonDown("InteractP1"))
        {
            isCalling = false;
            phone.SetActive(false);
            introPickupSprite.SetActive(true);
            motherVisuals.gameObject.SetActive(true);
            activeSection = 0;
            LoadSection();
        }
    }

    private void WatingFor ()
    {
        if(Time.time - sectionStarted > timeBetween)
        {
            isWaiting = false;
            ToNextSection();
        }
    }

    private void SetText()
    {
        string currentText = "";
        // The number of letters shown grows with the time since the section began; each hidden
        // letter is padded as one space so the text keeps its length. E.g. 10 letters at 3 per
        // second after 2 s show 6 letters and 4 spaces.
        int currentletter = (int)((Time.time - sectionStarted) * lettersPerSecond);
        currentletter = Mathf.Clamp(currentletter,0,subString.Count);
        for (int i = 0; i < currentletter; i++)
        {
            currentText += subString[i];
        }
        for (int i = 0; i < (subString.Count - currentletter);i++)
        {
           currentText += " ";
        }

        sections[activeSection].textBox.text = currentText;

        // Empty text meets this on the first frame. Restamping sectionStarted lets WatingFor
        // measure the pause from when typing ended.
        if(currentletter == subString.Count)
        {
            isWriting = false;
            isWaiting = true;
            sectionStarted = Time.time;
        }
    }

    private void StartIntro()
    {
        activeSection = 0;
        LoadSection();
    }

    private void ToNextSection()
    {
        // After the last section the finish button appears and FinishIntro starts listening for
        // InteractP1.
        if(activeSection < (sections.Count-1))
        {
            activeSection++;
            LoadSection();
        } else
        {
            finishAButton.SetActive(true);
            isFinished = true;
        }
    }

    private void LoadSection()
    {
        isWriting = true;
        sectionStarted = Time.time;
        BreakText(activeSection);
        totalSeconds = subString.Count / lettersPerSecond;
        motherVisuals.sprite = sections[activeSection].motherImage;
    }

    private void FinishIntro()
    {
        if (Input.GetButtonDown("InteractP1"))
        {
            SceneManager.LoadScene(sceneToLoad);
            Debug.Log("LOAD NEXT SCENE");
        }
    }

    private void DisplaySection()
    {

    }

    private void BreakText(int sectionNumber)
    {
        subString.Clear();
            char[] tempChar = sections[sectionNumber].text.ToCharArray();
            foreach (char c in tempChar)
            {
                subString.Add(c.ToString());
            }  
    }
}
