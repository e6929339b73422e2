/*
 * Drives InteractableObject through a simulated world. Each test rebuilds the road, the level and
 * its characters with Engine.Reset and LevelScene, then clicks objects: button 0 orders the
 * current state's work and button 1 cancels it. It advances time with Engine.Step and Engine.Run
 * and asserts on wood counts, state-machine states and listener logs. BuildLevel stores the wood
 * sprite in the shared static field that WorkState keys prices by, so BuildLevel has to run first
 * in every test.
 */
using System.Collections.Generic;
using System.IO;
using Example;
using game;
using Interactable;
using UnityEngine;
using Xunit;

public class InteractableTests
{
    /// <summary>
    /// Reassigned by every BuildLevel call, so prices and rewards keyed by it refer to the current
    /// world's sprite.
    /// </summary>
    private static Sprite _wood;

    // A road x = 0, 2, 4, the level (5 wood, a bubble) with its door at x = 0 and a camera over the road.
    private static CLevelController BuildLevel()
    {
        Engine.Reset();
        // A new random temp folder for every build, so each test starts without data saved by an
        // earlier one.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        LevelScene.Road(Vector2.zero, new Vector2(2, 0), new Vector2(4, 0));
        var level = LevelScene.Level(Vector3.zero, Vector3.zero, _wood = LevelScene.Sprite("wood"));
        // Five wood is the stock the assertions count from: a price of 3 leaves 2, and a reward of
        // 3 makes 8.
        level.Resources[_wood] = 5;
        return level;
    }

    // A worker at the door whose "work" clip (1 s) raises OnAnimationSync halfway.
    private static Worker BuildWorker() => LevelScene.Worker<Worker>(Vector3.zero, E_PEOPLE_TYPE.E_WORKER);

    // Stands at x = 4, in front of the road (z = -1) so clicks reach it rather than a worker.
    private static InteractableObject BuildObject(params StateInfo[] states) => LevelScene.Field(new Vector3(4, 0, -1), states);

    private static StateInfo WorkState(string name, int price)
    {
        // Two seconds of work for a worker; the price is in wood and is paid on the click.
        var state = LevelScene.Work(name, 2f);
        state.Price.Resources[_wood] = price;
        return state;
    }

    private static void Click(InteractableObject target, int button)
    {
        LevelScene.Click(target.gameObject, button);
        // One step lets the click take effect before the caller asserts.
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
        Engine.Run(1.2f);

        Click(io, 0);
        // Capped at 300 steps, so a worker that never starts working fails the assertion below
        // instead of looping on.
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
        // The log starts with "started plant" and has no "new plant" entry; grow has started but
        // its 1 s has not passed, so "all finished" is not there yet.
        Assert.Equal(new[] { "started plant", "new grow", "started grow" }, log);
        // The free plant state took nothing and its reward of 3 was added: 5 + 3 = 8.
        Assert.Equal(8, level.Resources[_wood]);
        Assert.IsNotType<WorkingState>(StateOf(worker));
        // These 1.2 s cover the grow state's 1 s, after which the chain is done and no state is
        // current.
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
        Engine.Run(1.2f);

        Click(io, 0);
        // The click pays the price of 3 at once: 5 - 3 = 2.
        Assert.Equal(2, level.Resources[_wood]);
        // The worker is in MovingToWorkState only after one more step.
        Engine.Step();
        Assert.IsType<MovingToWorkState>(StateOf(worker));

        // The right click refunds all 3 wood, calls the cancel delegate once and turns the worker
        // away.
        Click(io, 1);
        Assert.Equal(5, level.Resources[_wood]);
        Assert.Equal(1, cancelled);
        Assert.IsNotType<MovingToWorkState>(StateOf(worker));
        // A second cancel, with nothing ordered, changes neither the wood nor the delegate count.
        Click(io, 1);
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

        // The allowed check returns false, so nothing is paid.
        Click(io, 0);
        Assert.Equal(5, level.Resources[_wood]);

        allowed = true;
        io.MouseEvents.IsInteractionDisabled = true;
        Click(io, 0);
        Assert.Equal(5, level.Resources[_wood]);

        io.MouseEvents.IsInteractionDisabled = false;
        level.Resources[_wood] = 2;
        // Two wood is short of the price of 3, so the click is refused and no handle delegate
        // runs.
        Click(io, 0);
        Assert.Equal(2, level.Resources[_wood]);
        Assert.Equal(0, handled);

        // The same click goes through once nothing stands in its way.
        level.Resources[_wood] = 3;
        Click(io, 0);
        // Read with GetValueOrDefault, so the check holds whether a spent resource is kept at 0 or
        // removed.
        Assert.Equal(0, level.Resources.GetValueOrDefault(_wood));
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

        // At 1.5 s the 2 s timer is not done; by 2.5 s it is, while the manual state has not begun
        // counting.
        Engine.Run(1.5f);
        Assert.False(timerDone);
        Engine.Run(1f);
        Assert.True(timerDone);
        Assert.False(manualDone);

        // From activation the manual state takes its own 2 s: not done after 1.5 s, done after 2.5
        // s.
        manual.ActivateManualTimeState();
        Engine.Run(1.5f);
        Assert.False(manualDone);
        Engine.Run(1f);
        Assert.True(manualDone);
    }
}
