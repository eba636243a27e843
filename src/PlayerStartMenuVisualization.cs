/*
 * Shows one player's joined state on the start menu by swapping the character sprite and hiding
 * the button prompt while active. It starts inactive, and each ChangeActiveState call flips the
 * state.
 */
using UnityEngine;

public class PlayerStartMenuVisualization : MonoBehaviour
{
    public Color activeColor;
    public Color inactiveColor;

    public SpriteRenderer characterSprite;
    public Sprite activeSprite;
    public Sprite inactiveSprite;
    public GameObject buttonObject;

    /// <summary>
    /// Read by the start screen to decide whether every player has joined.
    /// </summary>
    public bool isActive;
    // Start is called before the first frame update
    void Start()
    {
        SetInactive();
    }

    public void ChangeActiveState()
    {        
        if(isActive)
        {
            SetInactive();   
        } else
        {
            SetActive();
        }
    }

    private void SetActive()
    {
        characterSprite.sprite = activeSprite;
        buttonObject.SetActive(false);
        isActive = true;
    }

    private void SetInactive()
    {
        characterSprite.sprite = inactiveSprite;
        buttonObject.SetActive(true);
        isActive = false;
    }

}
