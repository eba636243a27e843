/*
 * Serializable record of one interaction, matched against tasks and saved to JSON by the task
 * manager.
 */
using UnityEngine;

[System.Serializable]
public class InteractionObject
{
	[SerializeField] public Interactions.EInteractionType Interaction;
	[SerializeField] public Interactions.EInteractableType ObjectType;
	[SerializeField] public string ObjectName = "";
    [SerializeField] public string Location = "";

}
