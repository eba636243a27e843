/*
 * Holds liquid type flags set in the inspector and exposes them read-only.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace Interactions
{
    public class MopableLiquid : MonoBehaviour
    {
        [SerializeField, EnumToggleButtons]
        private EInteractableType m_InteractableProperties;

        public EInteractableType InteractableProperties
        {
            get { return m_InteractableProperties; }
        }
    }
}
