using System.Collections.Generic;
using System.IO;
using game;
using Interactable;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InteractableTests
{
    private static Sprite _wood;

    // GameController, a road x = 0, 2, 4, the level (5 wood, a bubble), the unit controller with
    // its door at x = 0 and a camera over the road.
    private static CLevelController BuildLevel()
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        new GameObject("GameController").AddComponent<GameController>();
        var road = new GameObject("Road").AddComponent<CWaypoints>();
        for (int i = 0; i < 3; i++)
        {
            road.Points.Add(new Point { Position = new Vector3(2 * i, 0, 0), Property = "", Links = { i + 1 } });
        }

        road.Points[2].Links.Clear();
        var level = new GameObject("Level").AddComponent<CLevelController>();
        _wood = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        level.Resources[_wood] = 5;
        level.Bubble = new GameObject("Bubble").AddComponent<CBubble>();
        level.Bubble.Text = new GameObject("text").AddComponent<Text>();
        level.Bubble.PriceText = new GameObject("price").AddComponent<Text>();
        new GameObject("Units").AddComponent<CUnitController>().Door = new GameObject("Door").transform;
        var camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        return level;
    }

    // A worker at the door whose "work" clip (1 s) raises OnAnimationSync halfway.
    private static Worker BuildWorker()
    {
        var go = new GameObject("worker");
        go.SetActive(false);
        go.AddComponent<SphereCollider>().radius = 0.3f;
        var image = new GameObject("image");
        image.transform.SetParent(go.transform);
        var animator = image.AddComponent<Animator>();
        animator.AddState("idle");
        animator.AddState("work");
        animator.AddEvent("work", 0.5f, "OnAnimationSync");
        image.AddComponent<AnimationHelper>();
        var worker = go.AddComponent<Worker>();
        worker.WorkerType = E_PEOPLE_TYPE.E_WORKER;
        worker.Config.VisibleAtHomePoint = true;
        go.SetActive(true);
        return worker;
    }

    // Stands at x = 4, in front of the road (z = -1) so clicks reach it rather than a worker.
    private static InteractableObject BuildObject(params StateInfo[] states)
    {
        var go = new GameObject("field");
        go.SetActive(false);
        go.transform.position = new Vector3(4, 0, -1);
        go.AddComponent<SphereCollider>().radius = 0.5f;
        go.AddComponent<MouseEvents>();
        var io = go.AddComponent<InteractableObject>();
        io.States.AddRange(states);
        go.SetActive(true);
        return io;
    }

    private static StateInfo WorkState(string name, int price)
    {
        var state = new StateInfo { StateName = name, WorkerType = E_PEOPLE_TYPE.E_WORKER, WorkTime = 2f };
        state.Price.Resources[_wood] = price;
        state.Animations[E_PEOPLE_TYPE.E_WORKER] = "work";
        return state;
    }

    private static void Click(Vector3 world, int button)
    {
        // The camera sees 10 units high and 16/9 of that wide, centred on x = 0, y = 0.
        Input.SetMousePosition(new Vector3((world.x / (10f * 16 / 9) + 0.5f) * Screen.width,
            (world.y / 10f + 0.5f) * Screen.height, 0));
        Engine.Step();
        Input.PressMouseButton(button);
        Engine.Step();
    }

    private static BaseState StateOf(Component character) =>
        character.GetComponent<CharacterStateMachine>().CurrentState;

    [Fact]
    public void WorkedState_TakesWorkTime_ThenTheChainRunsToAllStatesFinished()
    {
        var level = BuildLevel();
        var worker = BuildWorker();
        var plant = WorkState("plant", 0);
        plant.Reward[_wood] = 3;
        var grow = new StateInfo { StateName = "grow", WorkerType = E_PEOPLE_TYPE.E_TIME, WorkTime = 1f };
        var io = BuildObject(plant, grow);
        var log = new List<string>();
        io.StatesApi.OnStateTransitionStarted.AddListener(t => log.Add("started " + t.State.StateName));
        io.StatesApi.OnNewCurrentState.AddListener(s => log.Add("new " + s.StateName));
        io.StatesApi.OnAllStatesFinished.AddListener(() => log.Add("all finished"));
        Engine.Run(0.5f);

        Click(io.transform.position, 0);
        for (int i = 0; i < 300 && !(StateOf(worker) is WorkingState); i++)
        {
            Engine.Step();
        }

        Assert.IsType<WorkingState>(StateOf(worker));
        // One sync, half a second into the 2 s work, after a second: a quarter done.
        Engine.Run(1f);
        Assert.InRange(plant.Transition.Progress, 0.2f, 0.3f);
        Assert.Same(plant, io.CurrentStateData);
        Engine.Run(2f);
        Assert.Equal(new[] { "started plant", "new grow", "started grow" }, log);
        Assert.Equal(8, level.Resources[_wood]);
        Assert.IsNotType<WorkingState>(StateOf(worker));
        Engine.Run(1.2f);
        Assert.Equal(new[] { "started plant", "new grow", "started grow", "all finished" }, log);
        Assert.Null(io.CurrentStateData);
    }

    [Fact]
    public void Click_PaysThePrice_AndCancelRefundsItOnce_SendingTheWorkerBack()
    {
        var level = BuildLevel();
        var worker = BuildWorker();
        var io = BuildObject(WorkState("collect", 3));
        int cancelled = 0;
        io.CancelInteractionDelegates.Add(() => cancelled++);
        Engine.Run(0.5f);

        Click(io.transform.position, 0);
        Assert.Equal(2, level.Resources[_wood]);
        Engine.Step();
        Assert.IsType<MovingToWorkState>(StateOf(worker));

        Click(io.transform.position, 1);
        Assert.Equal(5, level.Resources[_wood]);
        Assert.Equal(1, cancelled);
        Assert.IsNotType<MovingToWorkState>(StateOf(worker));
        Click(io.transform.position, 1);
        Assert.Equal(5, level.Resources[_wood]);
        Assert.Equal(1, cancelled);
    }

    [Fact]
    public void Click_IsRefused_ByAnAllowedCheck_DisabledInteraction_OrTooFewResources()
    {
        var level = BuildLevel();
        var io = BuildObject(WorkState("collect", 3));
        int handled = 0;
        io.HandleInteractionDelegates.Add(() => handled++);
        bool allowed = false;
        io.InteractionAllowedChecks.Add(() => allowed);
        Engine.Run(0.5f);

        Click(io.transform.position, 0);
        Assert.Equal(5, level.Resources[_wood]);

        allowed = true;
        io.MouseEvents.IsInteractionDisabled = true;
        Click(io.transform.position, 0);
        Assert.Equal(5, level.Resources[_wood]);

        io.MouseEvents.IsInteractionDisabled = false;
        level.Resources[_wood] = 2;
        Click(io.transform.position, 0);
        Assert.Equal(2, level.Resources[_wood]);
        Assert.Equal(0, handled);

        // The same click goes through once nothing stands in its way.
        level.Resources[_wood] = 3;
        Click(io.transform.position, 0);
        Assert.Equal(0, level.Resources[_wood]);
        Assert.Equal(1, handled);
    }

    [Fact]
    public void TimeState_FinishesByItselfAfterWorkTime_AManualOneOnlyOnceActivated()
    {
        BuildLevel();
        var timer = BuildObject(new StateInfo { StateName = "timer", WorkerType = E_PEOPLE_TYPE.E_TIME, WorkTime = 2f });
        var manual = BuildObject(new StateInfo
            { StateName = "manual", WorkerType = E_PEOPLE_TYPE.E_TIME, WorkTime = 2f, ManualStart = true });
        bool timerDone = false, manualDone = false;
        timer.StatesApi.OnAllStatesFinished.AddListener(() => timerDone = true);
        manual.StatesApi.OnAllStatesFinished.AddListener(() => manualDone = true);

        Engine.Run(1.5f);
        Assert.False(timerDone);
        Engine.Run(1f);
        Assert.True(timerDone);
        Assert.False(manualDone);

        manual.ActivateManualTimeState();
        Engine.Run(1.5f);
        Assert.False(manualDone);
        Engine.Run(1f);
        Assert.True(manualDone);
    }
}
