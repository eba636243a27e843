/*
 * Describes one task and its progress. NonSerialized fields are left out of JSON saves, so ID,
 * completion and progress start at their defaults when loaded.
 */
using UnityEngine;

[System.Serializable]
public class TaskListItem
{
    [System.NonSerialized]
    public int ID;
    public int Amount;
    public Interactions.EInteractionType Interaction;
    public Interactions.EInteractableType ObjectType;
    public string Text = "";
    public string ObjectName = "";
    public string Location = "";
    [System.NonSerialized]
    public bool completed;
    [System.NonSerialized]
    public int taskProgress;
}
