/*
 * Checks the input, task-matching, interaction-choice and floating-bar rules through the game's
 * own classes under a stepped host. Each test builds its state either by hand or by loading
 * Game_Scene with Run. It then moves time with Host.Step or wait commands and asserts on the
 * resulting fields.
 */
using System.Linq;
using Interactions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = InputButton.ButtonState;

/// <summary>
/// The rules that the jobs rest on, through the game's own classes.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void ButtonsAndTriggerAxesPassThroughFourStatesAndTimeThem()
    {
        var button = new InputButton("InteractP1", false);
        var trigger = new InputButton("ThrowP1", true);
        InputButton[] both = { button, trigger };
        // Every frame sets both inputs to the same value before stepping, so the two buttons
        // always see identical input and differ only in how each type reads it.
        void Frame(float a_Value)
        {
            Host.SetInput("InteractP1", a_Value);
            Host.SetInput("ThrowP1", a_Value);
            Host.Step();
            button.Update();
            trigger.Update();
        }

        Frame(0);
        // A value of 0.05 already counts as a press for the plain button, while the trigger axis
        // still reads it as released.
        Frame(0.05f);
        Assert.Equal((State.JustPressed, State.Released), (button.State, trigger.State));
        Frame(0);
        Frame(0);
        Frame(1);
        Assert.All(both, b => Assert.True(b.JustPressed && b.IsDown));
        Frame(1);
        Frame(1);
        Frame(1);
        Frame(1);
        // Four more held frames give a TimeInState of 0.06, and rounding to three places absorbs
        // float drift in the summed time.
        Assert.All(both, b => Assert.Equal((State.Pressed, 0.06f), (b.State, (float)System.Math.Round(b.TimeInState, 3))));
        Frame(0);
        // On release the held time moves to TimeInLastState, and a second released frame turns
        // JustReleased into Released.
        Assert.All(both, b => Assert.Equal((true, false, 0.06f), (b.JustReleased, b.IsDown, (float)System.Math.Round(b.TimeInLastState, 3))));
        Frame(0);
        Assert.All(both, b => Assert.Equal(State.Released, b.State));
    }

    /// <summary>
    /// Every row is matched against one DisposeTrash report of a Solid and Garbage object named
    /// Trash at Fireplace. Undefined and empty fields accept anything, and a type flag matches when
    /// the reported mask contains it. Locations are a comma list that matches here despite the
    /// spaces and the different case.
    /// </summary>
    [Theory]
    [InlineData(EInteractionType.Undefined, EInteractableType.Undefined, "", "", 1)]
    [InlineData(EInteractionType.DisposeTrash, EInteractableType.Garbage, "Trash", "", 1)]
    [InlineData(EInteractionType.DisposeTrash, EInteractableType.Flammable, "", "", 0)]
    [InlineData(EInteractionType.EmptyBucket, EInteractableType.Undefined, "", "", 0)]
    [InlineData(EInteractionType.Undefined, EInteractableType.Undefined, "Vase", "", 0)]
    [InlineData(EInteractionType.Undefined, EInteractableType.Undefined, "", "Kitchen , fireplace", 1)]
    [InlineData(EInteractionType.Undefined, EInteractableType.Undefined, "", "Kitchen,Plants", 0)]
    public void ATaskCountsOnlyTheInteractionsItMatches(EInteractionType a_Interaction, EInteractableType a_Type, string a_Name, string a_Location, int a_Progress)
    {
        new GameObject("UI").AddComponent<TaskListManager>();
        var note = new GameObject("Note");
        note.AddComponent<RectTransform>();
        var task = note.AddComponent<TaskListObject>();
        task.taskText = note.AddComponent<Text>();
        task.progressText = note.AddComponent<Text>();
        task.loadBarFiller = note.AddComponent<Image>();
        task.backgroundImage = note.AddComponent<Image>();
        task.stickyNoteList = new[] { new Sprite() };
        // Amount 2 keeps one matching report from finishing the task, so taskProgress reads
        // exactly 1 or 0.
        task.SetTaskListObject(new TaskListItem { Amount = 2, Interaction = a_Interaction, ObjectType = a_Type, ObjectName = a_Name, Location = a_Location }, 0, 0);

        task.CheckInteraction(new InteractionObject { Interaction = EInteractionType.DisposeTrash, ObjectType = EInteractableType.Solid | EInteractableType.Garbage, ObjectName = "Trash", Location = "Fireplace" });
        Assert.Equal(a_Progress, task.taskData.taskProgress);
    }

    [Fact]
    public void TheHighestPriorityInteractionThatAcceptsAllItsTypesIsChosen()
    {
        Run("load Game_Scene");
        GameObject fireplace = Find("Fireplace");
        // Each item gets the interaction it accepts against the fireplace, and the mop gets none
        // at all.
        Assert.IsType<InteractionDisposeFlammable>(Find<Interactable>("FlammableTrash").FindValidInteraction(fireplace));
        Assert.IsType<InteractionDisposeTrash>(Find<Interactable>("Trash").FindValidInteraction(fireplace));
        Assert.Null(Find<Interactable>("Mop").FindValidInteraction(fireplace));

        // While its interactions are disabled, the attempt fails and nothing reaches the task
        // manager's list.
        Find<Interactable>("Trash").DisableInteractionsFor(1);
        Assert.False(Find<Interactable>("Trash").AttemptInteractWith(fireplace));
        Assert.Empty(The<TaskListManager>().allInteractions);
    }

    [Fact]
    public void TheFloatingBarPlacesItsSeparatorsClampsItsFillAndShowsAStateWhileCalled()
    {
        Run("load Game_Scene", "wait 0.02");
        GameObject bar = Find("Bucket/Info/Bar");
        RectTransform[] separators = Host.SceneObjects().Where(o => o.transform.parent == bar.transform && o.name == "Separator(Clone)")
            .Select(o => o.GetComponent<RectTransform>()).ToArray();
        // The bar gets two separators, at one third and two thirds of its width, each 4 units
        // wide.
        Assert.Equal(new[] { 33.33f, 66.67f }, separators.Select(s => (float)System.Math.Round(s.anchoredPosition.x, 2)));
        Assert.All(separators, s => Assert.Equal(4, s.sizeDelta.x));

        var info = Find<UIFloatingInfo>("Bucket/Info");
        // Fill values are clamped to the range 0 to 1, and the Fill image mirrors the clamped
        // value.
        info.FillValue = 1.5f;
        Assert.Equal((1f, 1f), (info.FillValue, Find<Image>("Bucket/Info/Bar/Fill").fillAmount));
        info.FillValue = -0.5f;
        Assert.Equal(0, info.FillValue);

        // The bar shows after one wait but hides after a second wait with no new call.
        info.SetActiveInfoState(UIFloatingInfo.InfoState.Bar);
        Run("wait 0.02");
        Assert.True(bar.activeSelf);
        Run("wait 0.02");
        Assert.False(bar.activeSelf);
    }
}
