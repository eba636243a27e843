/*
 * Plays an outro chosen by SetOutroScene: after a delay of timeToMom it shows the background and
 * mother image, then types each section's text letter by letter with a pause between sections.
 * After the last section, a first InteractP1 press hides the outro visuals and a later press loads
 * sceneToLoad. Nothing runs until SetOutroScene is called, as every phase flag starts false.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class OutroSections
{
    public string text;
    public Sprite motherImage;
    public Text textBox;
}

public class OutroVisuals : MonoBehaviour
{
    public GameObject outroBackSprite;
    public Image motherVisuals;
    public GameObject finishAButton;
    public GameObject textObj;

    private List<string> subString = new List<string>();
    public List<OutroSections> happySections = new List<OutroSections>();
    public List<OutroSections> angrySections = new List<OutroSections>();
    public List<OutroSections> sections = new List<OutroSections>();
    public float totalSeconds;
    public float lettersPerSecond = 3f;
    public float timeBetween = 2f;
    public float timeToMom = 1f;
    public float sectionStarted;
    public int activeSection;
    public string sceneToLoad = "";
    public bool isEntering = false;
    public bool isWriting = false;
    public bool isWaiting = false;
    public bool isFinished = false;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Points sections at one of the two lists itself, not a copy, and stamps the time from which
    /// EnteringAnim measures timeToMom.
    /// </summary>
    public void SetOutroScene(bool isBad)
    {
        sectionStarted = Time.time;
        if (isBad)
        {
            sections = angrySections;
        }
        else
        {
            sections = happySections;
        }

        isEntering = true;

    }

    // Update is called once per frame
    void Update()
    {
        if (isEntering)
        {
            EnteringAnim();
        }

        if (isWriting)
        {
            SetText();
        }

        if (isWaiting)
        {
            WatingFor();
        }

        if (isFinished)
        {
            FinishIntro();
        }

        // Set only after FinishIntro hides the outro; the else keeps the same InteractP1 press that
        // hides it from also loading the start screen in that frame.
        else if (canGoToStart)
        {
            BackToMainButton();
        }
    }


    private void EnteringAnim()
    {
        // At least one section is needed here, since section 0 is loaded straight away.
        if (Time.time - sectionStarted > timeToMom)
        {
            isEntering = false;
            outroBackSprite.SetActive(true);
            motherVisuals.gameObject.SetActive(true);
            activeSection = 0;
            LoadSection();
        }
    }

    private void WatingFor()
    {
        if (Time.time - sectionStarted > timeBetween)
        {
            isWaiting = false;
            ToNextSection();
        }
    }

    private void SetText()
    {
        string currentText = "";
        // Letters shown are the elapsed time multiplied by lettersPerSecond, and the rest are
        // padded with spaces. E.g. 12 letters at 3 per second after 1.5 s show 4 letters and 8
        // spaces.
        int currentletter = (int)((Time.time - sectionStarted) * lettersPerSecond);
        currentletter = Mathf.Clamp(currentletter, 0, subString.Count);
        for (int i = 0; i < currentletter; i++)
        {
            currentText += subString[i];
        }
        for (int i = 0; i < (subString.Count - currentletter); i++)
        {
            currentText += " ";
        }

        sections[activeSection].textBox.text = currentText;

        // Reached at once for empty text. The restamp makes WatingFor time the pause from the end
        // of typing.
        if (currentletter == subString.Count)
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
        // Past the last section, isFinished switches on FinishIntro and the finish button is
        // shown.
        if (activeSection < (sections.Count - 1))
        {
            activeSection++;
            LoadSection();
        }
        else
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

    /// <summary>
    /// Clearing isFinished and setting canGoToStart hands the next InteractP1 press to
    /// BackToMainButton.
    /// </summary>
    private void FinishIntro()
    {
        if (Input.GetButtonDown("InteractP1"))
        {
            motherVisuals.gameObject.SetActive(false);
            outroBackSprite.gameObject.SetActive(false);
            finishAButton.gameObject.SetActive(false);
            textObj.gameObject.SetActive(false);
            Debug.Log("LOAD NEXT SCENE");
            canGoToStart = true;
            isFinished = false;
        }
    }

    private void BackToMainButton()
    {
        if (Input.GetButtonDown("InteractP1"))
        {
            SceneManager.LoadScene(sceneToLoad);
        }
    }

    private bool canGoToStart = false;

    /// <summary>
    /// Splits the section text into one string per char, so SetText can count them and append them
    /// one at a time.
    /// </summary>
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
