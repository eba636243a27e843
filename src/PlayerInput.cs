/*
 * Reads one player's inputs each frame: an interact button, a throw input read as an axis, and a
 * movement stick. Each is looked up by a name ending in m_player.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    public int m_player;

    private Vector2 m_moveStick;
    public Vector2 MoveStick { get { return m_moveStick; } }

    private Vector2 m_moveStickCapped;
    public Vector2 MoveStickCapped { get { return m_moveStickCapped; } }

    private InputButton m_interactButton;
    public InputButton InteractButton { get { return m_interactButton; } }

    private InputButton m_throwButton;
    public InputButton ThrowButton { get { return m_throwButton; } }

    void Awake()
    {
        // E.g. an m_player of 2 reads InteractP2, ThrowP2, XP2 and YP2.
        m_interactButton = new InputButton("InteractP" + m_player, false);
        m_throwButton = new InputButton("ThrowP" + m_player, true);
    }

    private void Update()
    {
        m_interactButton.Update();
        m_throwButton.Update();

        m_moveStick = new Vector2(Input.GetAxis("XP" + m_player), Input.GetAxis("YP" + m_player));
        // Caps the stick at length 1: (1, 1), of length about 1.41, becomes about (0.71, 0.71).
        m_moveStickCapped = m_moveStick.magnitude > 1 ? m_moveStick.normalized : m_moveStick;

    }
}
