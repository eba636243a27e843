/*
 * Drives the game end to end: each test loads a scene through Run, feeds it a script of commands
 * (press, hold and release of named buttons, stick axis values, key presses and waits in seconds)
 * and then checks objects found by path with Find or by type with The, or the log text in Output.
 * Walk lengths follow the rule in the summary, so each wait is chosen to land a player on a named
 * spot, and the stick is set back to 0 so the player stops there. Throw strength comes from how
 * long the throw button is held.
 */
using System.IO;
using System.Linq;
using Interactions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, played through the example's scenes with typed commands. The house
/// lies along x: the trash and the window at 0, the door at 4, the fireplace at 8, the mop at 14,
/// the puddle at 16, the bucket at 20, the plants at 24, the vase at 28 and the broom at 32. At a
/// speed of 5, "axis XP1 1", "wait W", "axis XP1 0" walks 5 W + 0.1.
/// </summary>
public class JobTests : Play
{
    /// <summary>
    /// Calls The on each use rather than caching it, so after a new load the task list is looked up
    /// again.
    /// </summary>
    private static TaskListManager Tasks => The<TaskListManager>();

    [Fact]
    public void JoiningEverySlotCountsDownToTheIntro()
    {
        // Players 1 and 3 join first: slot 0 becomes active, slot 1 stays empty and no countdown
        // runs, so the count waits for player 2.
        Run("load StartScreen", "press InteractP1", "press InteractP3");
        var screen = The<StartScreenScript>();
        Assert.True(screen.players[0].isActive);
        Assert.False(screen.players[1].isActive);
        Assert.False(screen.isCounting);
        Run("press InteractP2");
        Assert.Equal("3", Find<Text>("CountDown").text);
        // One tick has passed 1.5 s into the count, taking the text from 3 to 2.
        Run("wait 1.5");
        Assert.Equal("2", Find<Text>("CountDown").text);
        // A second press by player 2 leaves again, which stops the count and blanks its text.
        Run("press InteractP2");
        Assert.False(screen.isCounting);
        Assert.Equal("", Find<Text>("CountDown").text);
        // Joining again restarts the count; 3 s later the character visuals are hidden and the
        // intro story is shown.
        Run("press InteractP2", "wait 3");
        Assert.False(Find("CharacterVisuals").activeSelf);
        Assert.True(Find("IntroStory").activeSelf);
    }

    [Fact]
    public void TheIntroRingsTypesEachSectionAndLoadsTheHouse()
    {
        // Two joins and 5 s bring up the intro, which opens with the phone showing.
        Run("load StartScreen", "press InteractP1", "press InteractP2", "wait 5");
        Assert.True(Find("Phone").activeSelf);
        Run("press InteractP1");
        Assert.False(Find("Phone").activeSelf);
        Assert.Equal("mom smiling", Find<SpriteRenderer>("Mom").sprite.name);
        Run("wait 0.5");
        // Half a second in, the line already has its full length but not its final letters, so the
        // typing fills a text of fixed length rather than growing it.
        string typing = Find<Text>("Section1").text;
        Assert.StartsWith("Hi kids", typing);
        Assert.Equal("Hi kids, it's Mom!".Length, typing.Length);
        Assert.NotEqual("Hi kids, it's Mom!", typing);
        // 3 s later the line is complete and Mom's sprite has changed to stern; the finish button
        // appears only after 5 more seconds.
        Run("wait 3");
        Assert.Equal("Hi kids, it's Mom!", Find<Text>("Section1").text);
        Assert.Equal("mom stern", Find<SpriteRenderer>("Mom").sprite.name);
        Assert.False(Find("FinishButton").activeSelf);
        Run("wait 5");
        Assert.True(Find("FinishButton").activeSelf);
        // The finish press leaves a scene load for Game_Scene in the output.
        Run("press InteractP1");
        Assert.Contains("scene Game_Scene", Output);
    }

    [Fact]
    public void TheStickMovesEachCharacterInItsMode()
    {
        // Half a second at full stick moves player 1 by 2.5 along x, the speed of 5 with no ramp,
        // turns it to face +x and sets the animator's Speed to 1.
        Run("load Game_Scene", "axis XP1 1", "wait 0.5");
        Transform player = Find("Player1").transform;
        Assert.Equal(2.5f, player.position.x, 3);
        Assert.Equal(1, player.forward.x, 3);
        Assert.Equal(1, Find<Animator>("Player1").GetFloat("Speed"), 3);
        // Letting go stops player 1 at once but keeps its facing.
        Run("axis XP1 0");
        Assert.Equal(0, Find<Rigidbody>("Player1").velocity.magnitude);
        Assert.Equal(0, Find<Animator>("Player1").GetFloat("Speed"));
        Assert.Equal(1, player.forward.x, 3);

        // Player 2 gains only 0.2 of speed on the first step, reaches 5 after 1 s and keeps that
        // speed after the stick is released, so it accelerates and glides where player 1 moves at
        // a fixed speed.
        Run("axis XP2 1");
        Assert.Equal(0.2f, Find<Rigidbody>("Player2").velocity.x, 3);
        Run("wait 1", "axis XP2 0", "wait 0.5");
        Assert.Equal(5, Find<Rigidbody>("Player2").velocity.x, 3);
        Assert.Equal(1, Find<Animator>("Player2").GetFloat("Speed"), 3);
    }

    [Fact]
    public void TheCameraFollowsTheMeanXWithinItsBounds()
    {
        Run("load Game_Scene", "wait 0.02");
        Transform camera = Find("Main Camera").transform;
        Assert.Equal(-1, camera.position.x);
        // After one step the camera sits at x = -1; once player 1 has walked 10.1 (5 × 2 + 0.1) it
        // follows the mean x of both players.
        Run("axis XP1 1", "wait 2", "axis XP1 0", "wait 0.02");
        Assert.Equal((Find("Player1").transform.position.x + Find("Player2").transform.position.x) / 2, camera.position.x, 3);

        // A CameraFollow added on the start screen, where there are no players, logs an error on
        // the next step instead of following.
        Run("load StartScreen");
        new GameObject("Camera").AddComponent<CameraFollow>();
        Run("wait 0.02");
        Assert.Contains("error: Camera has no objects to track", Output);
    }

    [Fact]
    public void APlayerPicksUpDropsAndThrowsWithForceFromTheHoldTime()
    {
        // Right after load player 1 stands at the trash, so one press puts it in the hand with its
        // collider off, and a press of throw without a hold only drops it with no speed.
        Run("load Game_Scene", "press InteractP1");
        GameObject trash = Find("Trash");
        Assert.Same(Find("Player1/Hand").transform, trash.transform.parent);
        Assert.False(trash.GetComponent<SphereCollider>().enabled);
        Run("press ThrowP1");
        Assert.Null(trash.transform.parent);
        Assert.Equal(0, trash.GetComponent<Rigidbody>().velocity.magnitude);
        // The stick at -1 for a single step turns the player toward -x, so the charged throw
        // leaves along -x.
        Run("axis XP1 -1", "axis XP1 0", "press InteractP1", "hold ThrowP1", "wait 1.2", "release ThrowP1");
        // Held for 1.18 s: 1 + (1.18 - 0.3) / 1.7 * 9.
        Assert.Equal(-5.659f, trash.GetComponent<Rigidbody>().velocity.x, 2);
    }

    [Fact]
    public void ThePlayerOpensAndClosesTheDoorWithThePromptInReach()
    {
        // The short wait lets the prompt settle hidden; walking 0.78 s gives 5 × 0.78 + 0.1 = 4,
        // the door's x, where the prompt shows.
        Run("load Game_Scene", "wait 0.1");
        GameObject prompt = Find("Door/Info/InteractPrompt");
        Assert.False(prompt.activeSelf);
        Run("axis XP1 1", "wait 0.78", "axis XP1 0");
        Assert.True(prompt.activeSelf);
        // After two presses and 0.6 s the hinge faces +x, the door open; one more press swings it
        // back to +z.
        Run("press InteractP1", "press InteractP1", "wait 0.6");
        Transform hinge = Find("Hinge").transform;
        Assert.Equal(1, hinge.forward.x, 3);
        Run("press InteractP1", "wait 0.6");
        Assert.Equal(1, hinge.forward.z, 3);
        // Walking 5.1 further, to about 9.1, leaves the door's reach and hides the prompt.
        Run("axis XP1 1", "wait 1", "axis XP1 0", "wait 0.1");
        Assert.False(prompt.activeSelf);
    }

    [Fact]
    public void TrashGoesOutTheWindowAndFlammableTrashIntoTheFireplace()
    {
        // The trash, thrown from the start with the same 1.18 s charge as above, is gone a second
        // later, and the last interaction records it disposed of at the open window.
        Run("load Game_Scene", "press InteractP1", "hold ThrowP1", "wait 1.2", "release ThrowP1", "wait 1");
        Assert.Null(Find("Trash"));
        InteractionObject window = Tasks.allInteractions.Last();
        Assert.Equal((EInteractionType.DisposeTrash, "OpenWindow", "Trash"), (window.Interaction, window.Location, window.ObjectName));

        // Walking 1.58 s gives 8, the fireplace; a short step on YP1 faces it, and a press then a
        // held interact record flammable trash disposed of there and throw the player back along
        // -z and upward.
        Run("axis XP1 1", "wait 1.58", "axis XP1 0", "axis YP1 1", "wait 0.2", "axis YP1 0", "press InteractP1", "hold InteractP1");
        InteractionObject fire = Tasks.allInteractions.Last();
        Assert.Equal((EInteractionType.DisposeTrash, "Fireplace"), (fire.Interaction, fire.Location));
        Assert.True(fire.ObjectType.HasFlag(EInteractableType.Flammable));
        Vector3 push = Find<Rigidbody>("Player1").velocity;
        Assert.True(push.z < 0 && push.y > 0);
        // The flammable trash is gone only once interact is released.
        Run("release InteractP1");
        Assert.Null(Find("FlammableTrash"));
    }

    [Fact]
    public void TheMopSoaksThePuddleFillsTheBucketAndTheBucketEmptiesOnThePlants()
    {
        Run("load Game_Scene");
        // A second bucket across the path from the plants, for the last throw.
        Object.Instantiate(Find("Bucket"), new Vector3(24, 0, -3), Quaternion.identity);
        // Walking 2.78 s gives 14, the mop, which the press picks up.
        Run("axis XP1 1", "wait 2.78", "axis XP1 0", "press InteractP1");
        var mop = Find<ToolMop>("Mop");
        var mopBar = Find<UIFloatingInfo>("Mop/Info");
        // 0.38 s walks 2, onto the puddle at 16; a 1 s hold fills the mop's bar to about half, and
        // the bar turns to face up.
        Run("axis XP1 1", "wait 0.38", "axis XP1 0", "hold InteractP1", "wait 1");
        Assert.InRange(mopBar.FillValue, 0.4f, 0.6f);
        Assert.Equal(1, mopBar.transform.forward.y, 3);
        // Walking off the puddle with interact still held stops the mopping.
        Run("axis XP1 -1", "wait 0.38", "axis XP1 0", "wait 1.2");
        Assert.False(mop.HasCharge);
        Assert.NotNull(Find("Puddle"));
        // Back on the puddle a 2.2 s hold fills the bar, charges the mop and removes the puddle.
        Run("axis XP1 1", "wait 0.38", "axis XP1 0", "wait 2.2", "release InteractP1");
        Assert.True(mop.HasCharge);
        Assert.Equal(1, mopBar.FillValue);
        Assert.Null(Find("Puddle"));

        // 0.78 s walks 4, from 16 to the bucket at 20; the press wrings the mop into it, filling a
        // third of the bucket.
        Run("axis XP1 1", "wait 0.78", "axis XP1 0", "axis YP1 1", "axis YP1 0", "press InteractP1");
        Assert.False(mop.HasCharge);
        Assert.Equal(1 / 3f, Find<UIFloatingInfo>("Bucket/Info").FillValue, 3);

        // Another 4 to the plants at 24: a press with the empty mop records nothing.
        Run("axis XP1 1", "wait 0.78", "axis XP1 0", "axis YP1 1", "axis YP1 0");
        int count = Tasks.allInteractions.Count;
        Run("press InteractP1");
        Assert.Equal(count, Tasks.allInteractions.Count);

        // Throw drops the mop, 4 back to the bucket, the bucket is picked up, 4 forward to the
        // plants and a press pours it out.
        Run("press ThrowP1", "axis XP1 -1", "wait 0.78", "axis XP1 0", "press InteractP1",
            "axis XP1 1", "wait 0.78", "axis XP1 0", "axis YP1 1", "axis YP1 0", "press InteractP1");
        InteractionObject emptied = Tasks.allInteractions.Last();
        Assert.Equal((EInteractionType.EmptyBucket, "Plants"), (emptied.Interaction, emptied.Location));
        Assert.True(emptied.ObjectType.HasFlag(EInteractableType.Liquid));
        Assert.True(Find<MopBucket>("Bucket").IsEmpty());

        // A bucket is flagged Mop but has no mop: thrown at the second bucket, it only lands.
        count = Tasks.allInteractions.Count;
        // YP1 at -1 for one step faces -z, toward the copy at (24, 0, -3); the thrown bucket stops
        // dead on hitting it, since the physics step zeroes a moving body's velocity on contact.
        Run("axis YP1 -1", "axis YP1 0", "hold ThrowP1", "wait 0.5", "release ThrowP1", "wait 1");
        Assert.Equal(0, Find<Rigidbody>("Bucket").velocity.magnitude);
        Assert.Equal(count, Tasks.allInteractions.Count);
    }

    [Fact]
    public void TheBroomSweepsDebrisIntoBallsThatRollAndMerge()
    {
        // 6.38 s walks 32, the broom; the first press takes it and the second sweeps up one ball
        // holding 2 debris.
        Run("load Game_Scene", "axis XP1 1", "wait 6.38", "axis XP1 0", "press InteractP1", "press InteractP1");
        DebrisBall first = Assert.Single(Object.FindObjectsOfType<DebrisBall>());
        Assert.Equal(2, Attached(first));
        // Holding interact for 2 s and letting the ball roll 3 s more brings it to 4 debris.
        Run("hold InteractP1", "wait 2", "release InteractP1", "wait 3");
        Assert.Equal(4, Attached(first));
        // Facing -z and pressing starts a second ball.
        Run("axis YP1 -1", "axis YP1 0", "press InteractP1");
        Assert.Equal(2, Object.FindObjectsOfType<DebrisBall>().Length);
        // Back toward +x and sweeping again, the second ball merges into the first, which now
        // holds 6.
        Run("axis XP1 1", "axis XP1 0", "hold InteractP1", "wait 2", "release InteractP1", "wait 3");
        Assert.Same(first, Assert.Single(Object.FindObjectsOfType<DebrisBall>()));
        Assert.Equal(6, Attached(first));
    }

    /// <summary>
    /// Counts only debris parented directly to the ball's transform, so debris nested deeper or
    /// lying loose is left out.
    /// </summary>
    private static int Attached(DebrisBall a_Ball) => Object.FindObjectsOfType<Debris>().Count(d => d.transform.parent == a_Ball.transform);

    [Fact]
    public void TheVaseAndADebrisBallBreakWhenThrownHardAtTheWall()
    {
        // 5.58 s walks 28, the vase; after a step on YP1 to face it, a 2.1 s charged throw breaks
        // it against the wall into five debris copies.
        Run("load Game_Scene", "axis XP1 1", "wait 5.58", "axis XP1 0", "axis YP1 1", "axis YP1 0",
            "press InteractP1", "hold ThrowP1", "wait 2.1", "release ThrowP1", "wait 1");
        Assert.Null(Find("Vase"));
        Assert.Equal(5, Object.FindObjectsOfType<Debris>().Count(d => d.name == "Debris(Clone)"));

        // 4 more to the broom at 32, take it, sweep a ball, drop the broom, pick up the ball and
        // throw it hard the same way; it breaks, logging BreakDebrisBall and freeing every debris.
        Run("axis XP1 1", "wait 0.78", "axis XP1 0", "press InteractP1", "press InteractP1", "press ThrowP1", "press InteractP1",
            "axis YP1 1", "axis YP1 0", "hold ThrowP1", "wait 2.1", "release ThrowP1", "wait 1");
        Assert.Empty(Object.FindObjectsOfType<DebrisBall>());
        Assert.Equal(EInteractionType.BreakDebrisBall, Tasks.allInteractions.Last().Interaction);
        Assert.All(Object.FindObjectsOfType<Debris>(), d => Assert.Null(d.transform.parent));
    }

    [Fact]
    public void TheTaskListPicksThreeStartingTasksAndCountsMatchingInteractions()
    {
        // Six task templates are loaded and three different ones are shown, each from the six
        // labels below.
        Run("load Game_Scene", "wait 0.02");
        Assert.Equal(6, Tasks.startingTasks.Count);
        string[] labels = Tasks.activeTasks.Select(t => t.GetComponent<TaskListObject>().taskText.text).ToArray();
        Assert.Equal(3, labels.Distinct().Count());
        Assert.All(labels, l => Assert.Contains(l, new[] { "DisposeTrash Garbage", "DisposeTrash Flammable in Fireplace",
            "EmptyBucket Liquid in Plants", "FillBucket Liquid", "OpenDoor Player", "BreakDebrisBall Garbage" }));

        // Space adds a fourth task, DisposeTrash Garbage at 0/3; picking up trash does not count
        // toward it.
        Run("key Space");
        TaskListObject added = Tasks.activeTasks[3].GetComponent<TaskListObject>();
        Assert.Equal(("DisposeTrash Garbage", "0/3"), (added.taskText.text, added.progressText.text));
        string[] progress = Tasks.activeTasks.Select(t => t.GetComponent<TaskListObject>().progressText.text).ToArray();
        Run("press InteractP1");
        Assert.Equal(progress, Tasks.activeTasks.Select(t => t.GetComponent<TaskListObject>().progressText.text));
        Run("key I", "key I", "key I", "key I");
        Assert.Equal(("3/3", 1f), (added.progressText.text, added.loadBarFiller.fillAmount));
        Assert.Same(added.taskData, Assert.Single(Tasks.completedTasks));
    }

    [Fact]
    public void TasksAndTheGameStateAreSavedAndLoaded()
    {
        // Saving and then loading adds the six saved tasks again, giving 12; compared as sorted
        // JSON, the second six match the first.
        Run("load Game_Scene", "wait 0.02", "key S", "key L");
        Assert.Equal(12, Tasks.startingTasks.Count);
        Assert.Equal(Tasks.startingTasks.Take(6).Select(JsonUtility.ToJson).OrderBy(j => j), Tasks.startingTasks.Skip(6).Select(JsonUtility.ToJson).OrderBy(j => j));

        Run("key Space", "key I", "key I", "key I");
        Tasks.SaveFinalGameState();
        string resources = Path.Combine(Application.dataPath, "Resources");
        Assert.Equal(3, Directory.GetFiles(Path.Combine(resources, "Interactions")).Length);
        Assert.Contains("\"Amount\":3", File.ReadAllText(Path.Combine(resources, "CompletedTasks", "Task0.json")));

        // Archiving the first task restacks the other three 100 apart, from 0 downward.
        Tasks.ArchiveTask(0);
        Assert.Equal(new[] { 0f, -100f, -200f }, Tasks.activeTasks.Select(t => t.GetComponent<RectTransform>().anchoredPosition.y));
    }

    [Fact]
    public void TheTimerRunsOutIntoTheAngryOutroWithTheScores()
    {
        // After 60 s the timer shows 59 or 60 and the car has moved to x = 150.
        Run("load Game_Scene", "wait 60");
        Assert.InRange(int.Parse(Find<Text>("Timer/Time").text), 59, 60);
        Assert.Equal(150, Find<RectTransform>("Timer/Car").anchoredPosition.x, 0);

        // Burns the flammable trash, mops the puddle and empties the mop on the plants.
        Run("axis XP1 1", "wait 1.58", "axis XP1 0", "axis YP1 1", "axis YP1 0", "press InteractP1", "hold ThrowP1", "wait 1.2", "release ThrowP1",
            "axis XP1 1", "wait 1.18", "axis XP1 0", "press InteractP1", "axis XP1 1", "wait 0.38", "axis XP1 0", "hold InteractP1", "wait 2.2", "release InteractP1",
            "axis XP1 1", "wait 1.58", "axis XP1 0", "axis YP1 1", "axis YP1 0", "press InteractP1", "wait 60");
        // Another 60 s ends the game: the timer hides and the scores show one burned trash and one
        // reused liquid, the only two jobs done.
        Assert.False(Find("Timer").activeSelf);
        Assert.Equal(new[] { ("Trash Incinerated", "1"), ("Cleaning accidents???", "0"), ("Trash \"Evacuated\"", "0"), ("Repurposed liquids", "1") },
            Object.FindObjectsOfType<UIScoreObject>().Select(r => (r.nameText.text, r.scoreText.text)));
        // With so little done, Mom's line is the angry one and the happy text stays empty.
        Assert.Equal("What happened here?!", Find<Text>("Angry1").text);
        Assert.Equal("", Find<Text>("Happy1").text);
    }

    [Fact]
    public void TheOutroHidesOnAPressAndASecondPressGoesBackToTheStartScreen()
    {
        // 120.1 s ends the game and brings in the outro copy, named Outro(Clone) by Instantiate;
        // Mom is hidden at first, shows angry 1 s later and the finish button appears after 8
        // more.
        Run("load Game_Scene", "wait 120.1");
        Assert.False(Find("Outro(Clone)/Mom").activeSelf);
        Run("wait 1");
        Assert.Equal("mom angry", Find<Image>("Outro(Clone)/Mom").sprite.name);
        Run("wait 8");
        Assert.True(Find("Outro(Clone)/FinishButton").activeSelf);
        // The first press hides the texts and Mom while the four score rows stay, and loads
        // nothing; only the second press goes back to the start screen.
        Run("press InteractP1");
        Assert.False(Find("Outro(Clone)/Texts").activeSelf);
        Assert.False(Find("Outro(Clone)/Mom").activeSelf);
        Assert.Equal(4, Object.FindObjectsOfType<UIScoreObject>().Length);
        Assert.DoesNotContain("scene StartScreen", Output);
        Run("press InteractP1");
        Assert.Contains("scene StartScreen", Output);
    }
}
