/*
 * Shows one task as a sticky note in the list and tracks its progress. It builds display text when
 * none is given, places itself by its slot, counts interactions that match the task's filters, and
 * reports completion to the manager once the count reaches Amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskListObject : MonoBehaviour
{
    public TaskListItem taskData;
    public Text taskText;
    public Text progressText;
    public Vector2 itemSize = new Vector2(150, 100);
    public Sprite[] stickyNoteList;
    public Image loadBarFiller;
    public Image backgroundImage;



    public void SetTaskListObject(TaskListItem newItem, int itemPosition, int ID)
    {
        // E.g. DisposeTrash with no object name, type Garbage and location Kitchen gives
        // "DisposeTrash Garbage in Kitchen". The text, ID and later progress are written into the
        // passed object itself, since TaskListItem is a class.
        if (newItem.Text == "")
        {
            newItem.Text += newItem.Interaction;
            if (newItem.ObjectName != "")
            {
                newItem.Text += " " + newItem.ObjectName;
            }
            else
            {
                newItem.Text += " " + newItem.ObjectType;
            }
            if (newItem.Location != "")
            {
                newItem.Text += " in " + newItem.Location;
            }
        }
        taskText.text = newItem.Text;
        newItem.ID = ID;
        SetRandomImage();
        SetItemPosition(itemPosition);
        SetItemSize();
        taskData = newItem;
        // Runs last because it reads taskData. An Amount of 0 or less counts as done at once.
        CheckTaskProgress();
    }

    public void SetItemPosition(int itemPosition)
    {
        // Stacks items downward from the anchor: slot 2 with an item height of 100 sits at y -200.
        GetComponent<RectTransform>().anchoredPosition = new Vector3(0, (-itemPosition * itemSize.y), 0);
    }

    public void SetItemSize()
    {
        GetComponent<RectTransform>().sizeDelta = itemSize;
    }

    void SetRandomImage()
    {
        int randomnumber = Random.Range(0, stickyNoteList.Length);
        backgroundImage.sprite = stickyNoteList[randomnumber];
    }

    public void CheckInteraction(InteractionObject intObject)
    {
        if(!taskData.completed)
        {
            bool interactionTrigger = false;
            bool objectNameTrigger = false;
            bool objectTypeTrigger = false;
            bool locationTrigger = false;

            // Each filter passes when it is left blank (Undefined or empty) or when it matches.
            // All four filters must pass to add progress.
            if (taskData.Interaction == Interactions.EInteractionType.Undefined || taskData.Interaction == intObject.Interaction)
            {
                interactionTrigger = true;
            }
            if (taskData.ObjectName == "" || taskData.ObjectName == intObject.ObjectName)
            {
                objectNameTrigger = true;
            }
            // The interaction's type must hold every flag the task asks for; extra flags are
            // allowed.
            if (taskData.ObjectType == Interactions.EInteractableType.Undefined || (taskData.ObjectType & intObject.ObjectType) == taskData.ObjectType)
            {
                objectTypeTrigger = true;
            }
            if (taskData.Location == "")
            {
                locationTrigger = true;
            }
            else
            {
                // Location may list several comma-separated places, each trimmed and compared
                // ignoring case, so "Fireplace, Plants" matches "plants".
                string[] locationSplit = taskData.Location.Split(',');
                foreach(string location in locationSplit)
                {
                    if(string.Compare(location.Trim(), intObject.Location, System.StringComparison.OrdinalIgnoreCase)==0)
                    {
                        locationTrigger = true;
                        break;
                    }
                }
            }

            if (objectNameTrigger && objectTypeTrigger && locationTrigger)
            {
                if (interactionTrigger)
                {
                    taskData.taskProgress++;
                }
            }

            CheckTaskProgress();
        }
    }

    public void CheckTaskProgress()
    {
        // E.g. 2 of 3 fills the bar to about 0.67 and shows "2/3". The completed check in
        // CheckInteraction keeps completion from being reported again.
        float progress = (float)taskData.taskProgress / taskData.Amount;
        progress = Mathf.Clamp(progress, 0f, 1f);
        loadBarFiller.fillAmount = progress;
        progressText.text = taskData.taskProgress +"/"+taskData.Amount;
        if(taskData.taskProgress >= taskData.Amount)
        {
            taskData.completed = true;
            TaskListManager.CompletedTask(taskData.ID);
        }
    }
}
