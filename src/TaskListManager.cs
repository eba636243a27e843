/*
 * Owns the on-screen task list. At Start it loads starting tasks from JSON files and shows a
 * random pick of them, spawning one TaskListObject per task as a child. Interactions reported
 * through the static CatchInteraction are passed to every active task and recorded, and tasks
 * report completion back through CompletedTask. Starting tasks, completed tasks and recorded
 * interactions can be written to and read from per-item JSON files under the project's Resources
 * folder.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Sirenix.OdinInspector;

public class TaskListManager : MonoBehaviour
{
    public GameObject TaskListObject;

    public List<GameObject> activeTasks = new List<GameObject>();

    public List<TaskListItem> completedTasks = new List<TaskListItem>();

    public int startingTaskAmount = 3;
    public List<TaskListItem> startingTasks = new List<TaskListItem>();

    public List<InteractionObject> allInteractions = new List<InteractionObject>();

    private int taskNumber;

    /// <summary>
    /// Set by whichever instance last ran Awake. The static entry points use it, so one instance
    /// must exist.
    /// </summary>
    private static TaskListManager taskManager;

    private void Awake()
    {
        taskManager = this;
    }

    void Start()
    {
        // Loading comes first, so the random pick draws from the tasks on disk as well as any set
        // in the inspector.
        LoadAllStartingTasks();
        AddRandomTasks(startingTaskAmount);
    }

    void AddRandomTasks(int amount)
    {
        List<int> usedNumbers = new List<int>();
        // The count guard stops once every starting task is used, which also keeps the retry loop
        // below from repeating forever. E.g. an amount of 3 with two starting tasks adds both and
        // stops.
        for(int i=0; i<amount && usedNumbers.Count < startingTasks.Count; i++)
        {
            int newNumber = UnityEngine.Random.Range(0, startingTasks.Count);
            while(usedNumbers.Contains(newNumber))
            {
                newNumber = UnityEngine.Random.Range(0, startingTasks.Count);
            }
            usedNumbers.Add(newNumber);
            AddNewTask(startingTasks[newNumber]);
        }
    }

    public void SaveFinalGameState()
    {
        SafeAllCompletedTasks();
        SafeAllInteractions();
    }

    public void AddNewTask (TaskListItem newTask)
    {
        GameObject newTaskObject = Instantiate(TaskListObject);
        newTaskObject.transform.SetParent(gameObject.transform);
        // The list count gives the slot used for positioning, and taskNumber gives an ID that
        // rises with each task added; that ID is later used to match completions.
        newTaskObject.GetComponent<TaskListObject>().SetTaskListObject(newTask, activeTasks.Count, taskNumber);
        activeTasks.Add(newTaskObject);
        taskNumber++;
    }

    public void CompleteTask(int taskID)
    {
        // Active tasks take their IDs from taskNumber, so at most one matches.
        for (int i=0;i< activeTasks.Count;i++)
        {
            TaskListItem t = activeTasks[i].GetComponent<TaskListObject>().taskData;
            if(t.ID== taskID)
            {
                completedTasks.Add(t);
            }
        }
    }

    public void ArchiveTask(int activeTaskNumber)
    {
        // Destroys the object and removes its slot, then moves every later task up to close the
        // gap.
        Destroy(activeTasks[activeTaskNumber]);
        activeTasks.RemoveAt(activeTaskNumber);
        UpdateTaskPositions();
    }

    public void UpdateTaskPositions()
    {
        for(int i=0; i< activeTasks.Count; i++)
        {
            activeTasks[i].GetComponent<TaskListObject>().SetItemPosition(i);
        }
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            TaskListItem t = new TaskListItem();
            t.ID = 0;
            t.Amount = 3;
            t.Interaction = Interactions.EInteractionType.DisposeTrash;
            t.ObjectName = "";
            t.ObjectType = Interactions.EInteractableType.Garbage;
            AddNewTask(t);
        }

        if(Input.GetKeyDown(KeyCode.I))
        {
            CatchInteraction(new InteractionObject { Interaction = Interactions.EInteractionType.DisposeTrash, ObjectType = Interactions.EInteractableType.Garbage });
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            SafeAllStartingTasks();
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            LoadAllStartingTasks();
        }
    }

    void CheckTasks(InteractionObject intObject)
    {
        for(int i= activeTasks.Count-1; i >= 0; i--)
        {
            GameObject task = activeTasks[i];
            task.GetComponent<TaskListObject>().CheckInteraction(intObject);
        }
    }

    public static void CatchInteraction(InteractionObject intObject)
    {
        taskManager.CheckTasks(intObject);
        taskManager.allInteractions.Add(intObject);
    }

    public static void CompletedTask(int ID)
    {
        taskManager.CompleteTask(ID);
    }

    void SafeAllInteractions()
    {
        // Deletes every file in the folder, .meta files included, then writes one file per
        // interaction named by its index, e.g. Interaction0.json. The folder must already exist.
        string path = Application.dataPath + "/Resources/Interactions/";

        DirectoryInfo dir = new DirectoryInfo(path);
        foreach (FileInfo file in dir.GetFiles())
        {
            file.Delete();
        }

        string json = "";
        for (int i = 0; i < allInteractions.Count; i++)
        {
            json = JsonUtility.ToJson(allInteractions[i]);
            System.IO.File.WriteAllText(path + "Interaction" + i + ".json", json);
        }
    }

    void LoadAllInteractions()
    {
        DirectoryInfo dir = new DirectoryInfo(Application.dataPath + "/Resources/Interactions/");
        string save = "";

        allInteractions.Clear();
        foreach (FileInfo file in dir.GetFiles())
        {
            // Skips Unity's .meta files that sit beside each asset.
            if (!file.FullName.Contains(".meta"))
            {
                save = System.IO.File.ReadAllText(file.FullName);
                allInteractions.Add(JsonUtility.FromJson<InteractionObject>(save));
            }
        }

    }


    void SafeAllCompletedTasks()
    {
        string path = Application.dataPath + "/Resources/CompletedTasks/";

        DirectoryInfo dir = new DirectoryInfo(path);
        foreach (FileInfo file in dir.GetFiles())
        {
            file.Delete();
        }

        string json = "";
        for (int i = 0; i < completedTasks.Count; i++)
        {
            json = JsonUtility.ToJson(completedTasks[i]);
            System.IO.File.WriteAllText(path + "Task" + i + ".json", json);
        }
    }

    void LoadAllCompletedTasks()
    {
        DirectoryInfo dir = new DirectoryInfo(Application.dataPath + "/Resources/CompletedTasks/");
        string save = "";

        completedTasks.Clear();
        foreach (FileInfo file in dir.GetFiles())
        {
            if (!file.FullName.Contains(".meta"))
            {
                save = System.IO.File.ReadAllText(file.FullName);
                completedTasks.Add(JsonUtility.FromJson<TaskListItem>(save));
            }
        }

    }

    [Button]
    void SafeAllStartingTasks()
    {
        string path = Application.dataPath + "/Resources/StartingTask/";

        DirectoryInfo dir = new DirectoryInfo(path);
        foreach (FileInfo file in dir.GetFiles())
        {
            file.Delete();
        }

        string json = "";
        for(int i=0; i< startingTasks.Count; i++)
        {
            json = JsonUtility.ToJson(startingTasks[i]);
            System.IO.File.WriteAllText(path + "StartingTask" + i + ".json", json);
        }
    }

    [Button]
    void LoadAllStartingTasks()
    {
        DirectoryInfo dir = new DirectoryInfo(Application.dataPath + "/Resources/StartingTask/");
        string save = "";

        // Appends to startingTasks without clearing it, so loading twice adds each file's task
        // again. ClearInspectorStartingTasks empties the list.
        foreach (FileInfo file in dir.GetFiles())
        {
            if (!file.FullName.Contains(".meta"))
            {
                save = System.IO.File.ReadAllText(file.FullName);
                startingTasks.Add(JsonUtility.FromJson<TaskListItem>(save));
            }
        }

    }

    [Button]
    void ClearInspectorStartingTasks()
    {
        startingTasks.Clear();
    }

}
