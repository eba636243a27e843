/*
 * Tracks one named input as a four-state button with edge detection and time spent in each state.
 * Update must be called once per frame; it turns either an axis above 0.1 or Unity's button
 * queries into Pressed, Released, JustPressed or JustReleased.
 */
using UnityEngine;

public class InputButton
{
    public enum ButtonState { Pressed, Released, JustPressed, JustReleased };
    /// <summary>
    /// Starts at the enum's first member, Pressed, so in axis mode an axis at rest on the first
    /// Update reads as JustReleased.
    /// </summary>
    private ButtonState m_state;
    public ButtonState State { get { return m_state; } }

    private string m_buttonName;

    private float m_timeInState;
    public float TimeInState { get { return m_timeInState; } }

    private float m_timeInLastState;
    public float TimeInLastState { get { return m_timeInLastState; } }

    private bool m_isAxis;

    public bool IsDown { get { return m_state == ButtonState.Pressed || m_state == ButtonState.JustPressed; } }
    public bool JustPressed { get { return m_state == ButtonState.JustPressed; } }
    public bool JustReleased { get { return m_state == ButtonState.JustReleased; } }


    public InputButton(string a_buttonName, bool a_isAxis)
    {
        m_buttonName = a_buttonName;
        m_isAxis = a_isAxis;
    }

    public void Update()
    {
        ButtonState state = ButtonState.Released;

        if (m_isAxis)
        {
            if (Input.GetAxis(m_buttonName) > 0.1f)
            {
                // Edges come from the previous state: an axis above 0.1 over several frames gives
                // JustPressed, then Pressed; dropping back gives JustReleased once, then Released.
                if (IsDown)
                {
                    state = ButtonState.Pressed;
                }
                else
                {
                    state = ButtonState.JustPressed;
                }
            }
            else
            {
                if (IsDown)
                {
                    state = ButtonState.JustReleased;
                }
                else
                {
                    state = ButtonState.Released;
                }
            }
        }
        else
        {
            if (Input.GetButtonDown(m_buttonName))
            {
                state = ButtonState.JustPressed;
            }
            else if (Input.GetButtonUp(m_buttonName))
            {
                state = ButtonState.JustReleased;
            }
            else if (Input.GetButton(m_buttonName))
            {
                state = ButtonState.Pressed;
            }
            else
            {
                state = ButtonState.Released;
            }
        }

        // Any change, including JustPressed to Pressed, resets the timer. E.g. three Pressed
        // frames of 0.02 s leave 0.04 s in TimeInLastState at release, because the frame a state
        // is entered adds nothing.
        if (m_state == state)
        {
            m_timeInState += Time.deltaTime;
        }
        else
        {
            m_state = state;
            m_timeInLastState = m_timeInState;
            m_timeInState = 0.0f;
        }
    }
}
