/*
 * Breaks this object through its break handler when it hits something faster than a set speed,
 * unless the thing it hit offers a valid interaction for this object.
 */
using UnityEngine;

namespace Interactions
{
    public class BreakableOnThrow : MonoBehaviour
    {
        [SerializeField]
        private float m_BreakImpactSpeed = 5f;

        private void OnCollisionEnter(Collision a_Other)
        {
            if (GetComponent<Rigidbody>().velocity.magnitude > m_BreakImpactSpeed)
            {
                Interactable interactable = GetComponent<Interactable>();
                if (interactable != null)
                {
                    // Gives way to the interaction system, so throwing an item into something that
                    // accepts it does not also shatter the item.
                    InteractionBase interaction = interactable.FindValidInteraction(a_Other.gameObject);
                    if (interaction != null)
                    {
                        return;
                    }
                }

                IBreakableHandler handler = GetComponent<IBreakableHandler>();
                if (handler != null)
                {
                    handler.BreakObject();
                }
                else
                {
                    // Logs the missing handler and leaves the object intact.
                    Debug.Log("Breakable on throw found, but no breakable handlers installed");
                }
            }
        }
    }
}
