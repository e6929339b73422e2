/*
 * Runs creature and worker behaviours end to end on a small level. Every test first calls Begin,
 * which resets the engine, gives it a fresh save folder and builds a straight road with the door
 * and base drop point at the origin. The test then adds workers through LevelScene and creatures
 * through Creature. It advances simulated time with Engine.Run, Engine.Step or Until, and checks
 * each state machine's current state along with positions, flags and materials. Set uses
 * reflection to fill private fields that the editor would normally set on a scene object.
 */
using System.IO;
using System.Reflection;
using game;
using Interactable;
using UnityEngine;
using Xunit;
using static Example.LevelScene;
using CharacterController = game.CharacterController;

/// <summary>
/// Shared setup helpers come first, followed by one test per creature or effect; no state is kept
/// between tests except what the engine holds.
/// </summary>
public class CreatureTests
{
    // GameController, a road x = 0, 2, .., 8 (plus the given points, linked to the first ones at
    // their x), the level with its door and base drop point at x = 0; returns its resource.
    private static Sprite Begin(params Vector2[] extra)
    {
        // Runs before any scene object is created, so everything this test builds comes after the
        // reset.
        Engine.Reset();
        // Each call picks a new random folder under the temp path, so anything saved under the
        // persistent data path starts empty for this test.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // Five road points two units apart, indices 0 to 4, so the point at index i sits at x =
        // 2i.
        var road = Road(Vector2.zero, new Vector2(2, 0), new Vector2(4, 0), new Vector2(6, 0), new Vector2(8, 0));
        foreach (var p in extra)
        {
            // Each extra point links to road index (int)(x / 2). For example, (6, 1) links to
            // index 3, the road point at (6, 0), and (2, 1) links to index 1. An extra x should
            // therefore be an even value from 0 to 8, or the link lands on a different road point.
            road.Points.Add(new Point { Position = p, Property = "", Links = { (int)(p.x / 2) } });
        }

        var gold = Sprite("gold");
        // Door and base drop point both sit at the origin, and gold is the only resource this
        // level knows.
        Level(Vector3.zero, Vector3.zero, gold);
        return gold;
    }

    // A creature built the inactive way: collider, "image", the patrol graph (local points) and,
    // with states, MouseEvents and an interactable.
    private static T Creature<T>(Vector3 position, StateInfo[] states = null, params Vector3[] graph)
        where T : CharacterController
    {
        var go = new GameObject(typeof(T).Name);
        // Kept inactive while components are added, because Unity does not call Awake on
        // components of an inactive object until it is activated. The controller added last
        // therefore wakes up with its collider, image, graph and interactable already in place.
        go.SetActive(false);
        go.transform.position = position;
        // Half-unit sphere through which the creature is clicked and touched.
        go.AddComponent<SphereCollider>().radius = .5f;
        Image(go);
        // A Graph is added only when patrol points are given; with none, the creature has no
        // patrol graph at all.
        if (graph.Length > 0)
        {
            var g = go.AddComponent<Graph>();
            foreach (var p in graph)
            {
                g.Points.Add(new GraphPoint { Point = p });
            }
        }

        // Passing null skips MouseEvents and the interactable entirely, as for the dragon, Pegasus
        // and living armor. An empty array, as for the angry camel, still adds both components,
        // just with no states.
        if (states != null)
        {
            go.AddComponent<MouseEvents>();
            go.AddComponent<InteractableObject>().States.AddRange(states);
        }

        var creature = go.AddComponent<T>();
        // Activation is the point where Awake runs for every component added above.
        go.SetActive(true);
        return creature;
    }

    // Steps until done, for at most 10 s.
    private static void Until(System.Func<bool> done)
    {
        // Capped at 600 steps. The loop ends quietly if done never holds, so each caller asserts
        // the outcome itself afterwards.
        for (int i = 0; i < 600 && !done(); i++)
        {
            Engine.Step();
        }
    }

    // A field the editor sets.
    private static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);

    /// <summary>
    /// Reads the state machine on the same object as c, whichever component is passed in.
    /// </summary>
    private static BaseState StateOf(Component c) => c.GetComponent<CharacterStateMachine>().CurrentState;

    // A spot to point the mouse at.
    private static GameObject At(float x, float y = 0)
    {
        // A bare object with no collider; only its position matters, whether as a mouse target or
        // as an endpoint.
        var spot = new GameObject("spot");
        spot.transform.position = new Vector3(x, y, 0);
        return spot;
    }

    [Fact]
    public void Job16_WorkerAfflictions_InvisibleOneNotScared_ScaredOneRunsAtTheBonusSpeed_HappyAtTheEnd()
    {
        var gold = Begin();
        // Once this bonus is active, the scared run speed of 4 becomes the 4.8 checked below.
        GameController.Instance.Profile.ActivateBonus(BonusTypes.WORKER_SPEED);
        var worker = Worker<Worker>(new Vector3(8, 0, 0), E_PEOPLE_TYPE.E_WORKER);
        // A 100 s idle wait outlasts the test, so the worker only moves when scared.
        worker.Config.IdleWaitTime = 100f;
        // Adds a "happy" state to the animator so the worker has that animation to enter at the
        // end.
        worker.CharacterController.Animator.AddState("happy");
        CharacterController character = worker.CharacterController;
        // Two seconds for the worker to settle after spawning, before any effect is applied.
        Engine.Run(2f);

        // The invisibility lasts 1 s. ScareMe is refused while it holds and accepted again once
        // 1.1 s have passed.
        character.ApplyEffect(new InvisibilityEffect(character, 1f));
        Assert.False(worker.ScareMe());
        Engine.Run(1.1f);
        Assert.True(worker.ScareMe());
        // Run speed 4 and the 20 % worker speed bonus.
        Assert.Equal(4.8f, character.Speed, 3);
        // The scared run is over within 1.5 s. The worker is idle again and, having started at x =
        // 8, has ended left of x = 4.
        Engine.Run(1.5f);
        Assert.IsType<IdleState>(StateOf(worker));
        Assert.True(worker.transform.position.x < 4f);

        // A goal of one gold followed by a delivery of one gold meets the goal, and within 0.1 s
        // the worker enters HappyAnimationState.
        CLevelController.Instance.Goal[gold] = 1;
        CLevelController.Instance.AddResources(new ResourceList { [gold] = 1 });
        Engine.Run(.1f);
        Assert.IsType<HappyAnimationState>(StateOf(worker));
    }

    [Fact]
    public void TrappedWorker_LeavesTheRosterUnscareable_UntilAnotherOneOpensTheTrap()
    {
        // Spur at (6, 1), linked to road index 3 at (6, 0), under the trap.
        Begin(new Vector2(6, 1));
        var trapped = Worker<Worker>(new Vector3(4, 0, 0), E_PEOPLE_TYPE.E_WORKER);
        var other = Worker<Worker>(new Vector3(2, 0, 0), E_PEOPLE_TYPE.E_WORKER);
        // Both workers idle for 100 s, so neither moves unless sent.
        trapped.Config.IdleWaitTime = other.Config.IdleWaitTime = 100f;
        // Trap at (6, 1.2) with a single 1 s "open" work state.
        var trap = Field(new Vector3(6, 1.2f, -1), Work("open", 1f));
        Engine.Run(2f);

        // The trapped state is entered directly with the trap as its holder, without any enemy
        // involved.
        trapped.StateMachine.SetState(new WorkerTrappedState(trapped, trap));
        Engine.Run(.1f);
        // While trapped, the worker cannot be scared, its collider is off, it is out of the worker
        // roster and it sits on the spur point under the trap.
        Assert.False(trapped.ScareMe());
        Assert.False(trapped.CharacterController.Collider.enabled);
        Assert.DoesNotContain(trapped, CUnitController.Instance.GetWorkers());
        Assert.Equal(new Vector2(6, 1), (Vector2)trapped.transform.position);

        // The click sends the free worker to open the trap. Within 3 s the trapped worker wakes,
        // with its collider back on and back in the roster.
        Click(trap.gameObject);
        Engine.Run(3f);
        Assert.IsType<AwakeAnimationState>(StateOf(trapped));
        Assert.True(trapped.CharacterController.Collider.enabled);
        Assert.Contains(trapped, CUnitController.Instance.GetWorkers());

        // Once released, the worker no longer answers that trap.
        Engine.Run(2f);
        // ResetMe makes the trap workable again. After a second opening has run until the trap's
        // state data is cleared, the already released worker must not wake a second time.
        trap.ResetMe();
        Click(trap.gameObject);
        Until(() => trap.CurrentStateData == null);
        Assert.IsNotType<AwakeAnimationState>(StateOf(trapped));
    }

    [Fact]
    public void PigCaughtByAWorker_IsCarriedHomeBesideIt_ThenItsTimerStarts()
    {
        Begin();
        var worker = Worker<Worker>(Vector3.zero, E_PEOPLE_TYPE.E_WORKER);
        // A 9 s time state that starts only manually. Its progress stays at 0 while the pig is
        // carried and starts counting once the pig is home.
        var sit = new StateInfo { StateName = "sit", WorkerType = E_PEOPLE_TYPE.E_TIME, WorkTime = 9f, ManualStart = true };
        var pig = Creature<Pig>(new Vector3(6, 0, -1), new[] { Work("catch", 1f), sit });
        Engine.Run(2f);

        Click(pig.gameObject);
        // Waits until a worker has caught the pig and is carrying it; a worker carrying a pig
        // cannot be scared.
        Until(() => StateOf(worker) is WorkerCarryPigState);
        Assert.False(worker.ScareMe());
        Assert.Equal(0f, sit.Transition.Progress);
        // Within 3 s the worker is idle at home, and the pig is set down at the worker's x to 3
        // decimals.
        Engine.Run(3f);
        Assert.IsType<HomeIdleState>(StateOf(worker));
        Assert.Equal(worker.transform.position.x, pig.transform.position.x, 3);
        Assert.True(sit.Transition.Progress > 0f);
    }

    [Fact]
    public void WorkerTurnedToSand_HoldsTheSandInteractableStill_UntilItWakesAfter30Seconds()
    {
        Begin();
        var worker = Worker<Worker>(new Vector3(4, 0, 0), E_PEOPLE_TYPE.E_WORKER);
        worker.Config.IdleWaitTime = 100f;
        Engine.Run(2f);

        // Stoned with the SAND prefab, which appears under the worker as an interactable named
        // "sand(Clone)" after one short run.
        worker.StateMachine.SetState(new WorkerStonedState(worker, WorkerStonedState.StonedPrefabType.SAND));
        Engine.Run(.1f);
        var sand = worker.GetComponentInChildren<InteractableObject>();
        Assert.Equal("sand(Clone)", sand.name);
        // While stoned, the animator is off and ScareMe refuses.
        Assert.False(worker.CharacterController.Animator.enabled);
        Assert.False(worker.ScareMe());
        // After 30 s the worker wakes: it is idle again, its animator is back on and the sand
        // object is destroyed.
        Engine.Run(30f);
        Assert.IsType<IdleState>(StateOf(worker));
        Assert.True(worker.CharacterController.Animator.enabled);
        // Unity's overloaded == treats a destroyed object as null, so a plain reference check with
        // Assert.Null would not catch the destruction.
        Assert.True(sand == null);
    }

    [Fact]
    public void Job17_CharactersOnTheMap_ASheepWorkedByAWorker_GoesToAFreePaddock()
    {
        // Spur at (2, 1), linked to road index 1 at (2, 0), under the paddock.
        Begin(new Vector2(2, 1));
        Worker<Worker>(Vector3.zero, E_PEOPLE_TYPE.E_WORKER);
        var paddock = new GameObject("paddock").AddComponent<SheepPaddock>();
        // The paddock stands at (2, 1.2), just above the spur point.
        paddock.transform.position = new Vector3(2, 1.2f, 0);
        var sheep = Creature<Sheep>(new Vector3(6, 0, -1), new[] { Work("shear", 1f), Work("penned", 1f) });
        Engine.Run(2f);

        // After the worker's shear work, the sheep is in "penned", held in SheepPaddockState at x
        // = 2, and the paddock reports itself occupied.
        Click(sheep.gameObject);
        Engine.Run(5f);
        Assert.Equal("penned", sheep.InteractableObject.CurrentStateData.StateName);
        Assert.IsType<SheepPaddockState>(StateOf(sheep));
        Assert.True(paddock.WouldBeOccupied);
        Assert.Equal(2f, sheep.transform.position.x, 3);

        // Sent off before it arrives, the sheep can be clicked again.
        sheep.StateMachine.SetState(new SheepMoveToPaddockState(sheep, paddock));
        // One step inside the move-to-paddock state is enough. Leaving it early for StandIdleState
        // must leave the sheep clickable again.
        Engine.Step();
        sheep.StateMachine.SetState(new StandIdleState(sheep));
        Assert.False(sheep.InteractableObject.MouseEvents.IsInteractionDisabled);
    }

    [Fact]
    public void CamelCaravan_StopsForItsRobber_RunsOffCounted_ThenRunsOnlyItsLimit()
    {
        Begin();
        Worker<Worker>(Vector3.zero, E_PEOPLE_TYPE.E_WORKER);
        var camel = Creature<CamelCaravan>(Vector3.zero, new[] { Work("rob", 1f) });
        // Private fields set by reflection: the caravan heads for an endpoint at x = 8, runs once,
        // and uses a 1 s timeout.
        Set(camel, "_caravanEndpoint", At(8).transform);
        Set(camel, "_caravansCount", 1);
        Set(camel, "_caravanTimeout", 1f);
        Engine.Run(1.2f);

        // One step after the click, the caravan has stopped in EmptyState to wait for its robber.
        Click(camel.gameObject);
        Engine.Step();
        Assert.IsType<EmptyState>(StateOf(camel));
        Until(() => StateOf(camel) is CamelCaravanRobbedState);
        // The robbery adds one to the ROB_X_CARAVANS collectable in the profile.
        Assert.Equal(1, GameController.Instance.Profile.GetCollectable(AwardCollectableType.ROB_X_CARAVANS));
        // After running off, the caravan rests at x = 0. Once the 1 s timeout passes it runs
        // again, and 5 s later it is disabled at x = 8 with no further run, its count of 1 being
        // used up.
        Until(() => StateOf(camel) is EmptyState);
        Assert.Equal(0f, camel.transform.position.x);
        Engine.Run(1.1f);
        Assert.IsType<CamelCaravanState>(StateOf(camel));
        Engine.Run(5f);
        Assert.IsType<InvisibleDisabledState>(StateOf(camel));
        Assert.Equal(8f, camel.transform.position.x);
    }

    [Fact]
    public void CamelCaravan_ClickedOnItsWay_IsWorkedFromTheRoadPointWhereItStands()
    {
        Begin();
        var raven = Worker<RavenWorker>(Vector3.zero, E_PEOPLE_TYPE.E_RAVEN);
        // The rob state asks for a raven, so only the raven worker can answer the click.
        var camel = Creature<CamelCaravan>(new Vector3(2, 0, 0), new[] { Work("rob", 1f, E_PEOPLE_TYPE.E_RAVEN) });
        Set(camel, "_caravanEndpoint", At(8).transform);
        Engine.Run(1.2f);

        Click(camel.gameObject);
        Engine.Step();
        Until(() => StateOf(raven) is WorkingState);
        // The raven works from the road point nearest the camel's position, not from the camel's
        // own spot at x = 2.
        Assert.Equal(CWaypoints.Instance.GetNearPoint(camel.transform.position).Position, raven.transform.position);
    }

    [Fact]
    public void CamelRoad_RestsBeforeDangerAndFlagsIt_AnEnemyScaresItBackToItsStart()
    {
        Begin();
        // The rock at x = 6 gets danger weight 1, which marks the road beyond x = 4 as dangerous.
        var rock = Field(new Vector3(6, 0, -1));
        rock.DangerWeight = 1;
        // Patrol graph at local points 0, 4 and 8 from the origin, with a worker at home to escort
        // it.
        var camel = Creature<CamelRoad>(Vector3.zero, new[] { Work("escort", 1f) }, Vector3.zero, new Vector3(4, 0, 0), new Vector3(8, 0, 0));
        Worker<Worker>(Vector3.zero, E_PEOPLE_TYPE.E_WORKER);
        // The camel rests at the PointsList point (3, -1), and the skeleton spawns at that same
        // spot after 8 s.
        camel.gameObject.AddComponent<PointsList>().Points.Add(new Vector3(3, -1, 0));
        var skeleton = EnemyPrefab<CEnemy>("skeleton", EnemyType.SKELETON, 10f).gameObject;
        SpawnPoint(new Vector3(3, -1, 0), skeleton).StartDelay = 8f;
        Engine.Step();

        Click(camel.gameObject);
        // After the click the camel moves, then stops at (3, -1) short of the danger. It tints the
        // rock's material red and stays clickable while resting.
        Until(() => StateOf(camel) is CamelMoveState);
        Until(() => StateOf(camel) is EmptyState);
        Engine.Step();
        Assert.Equal(new Vector2(3, -1), (Vector2)camel.transform.position);
        Assert.True(rock.MainImage.GetComponent<SpriteRenderer>().sharedMaterial.GetColor("_TintColor").r > 0f);
        Assert.False(camel.InteractableObject.MouseEvents.IsInteractionDisabled);
        // The skeleton scares the camel back to x = 0, where its waypoint index is reset to 0.
        Until(() => StateOf(camel) is CamelScaredState);
        Until(() => StateOf(camel) is EmptyState);
        Assert.Equal(0f, camel.transform.position.x);
        Assert.Equal(0, camel.CurrentWaypointIndex);
    }

    [Fact]
    public void AngryCamel_ShootsItsBulletAtAWorkerInRange_WhichScaresIt()
    {
        Begin();
        var worker = Worker<Worker>(new Vector3(4, 0, 0), E_PEOPLE_TYPE.E_WORKER);
        worker.Config.IdleWaitTime = 100f;
        // An empty state array still adds MouseEvents and an InteractableObject; the next line
        // assigns that interactable to the camel by hand.
        var camel = Creature<CamelAngry>(new Vector3(6, 1, 0), new StateInfo[0]);
        camel.InteractableObject = camel.GetComponent<InteractableObject>();
        // A "radar_image" child with a SpriteRenderer and a "bullet" child are placed under the
        // camel at its local origin.
        new GameObject("radar_image").AddComponent<SpriteRenderer>().transform.SetParent(camel.transform, false);
        camel.Bullet = new GameObject("bullet");
        camel.Bullet.transform.SetParent(camel.transform, false);
        bool shot = false;
        // shot latches as soon as the bullet is seen active on any step, because the bullet is
        // hidden again after the hit. The loop ends only when both the shot has been seen and the
        // worker is scared.
        Until(() => (shot |= camel.Bullet.activeSelf) && StateOf(worker) is ScaredState);

        Assert.True(shot);
        Assert.IsType<ScaredState>(StateOf(worker));
        // After the hit, the bullet is inactive and back at the camel's local origin.
        Assert.False(camel.Bullet.activeSelf);
        Assert.Equal(Vector3.zero, camel.Bullet.transform.localPosition);
    }

    [Fact]
    public void CagedSmallDragon_SleepsUntilWoken_ThenFliesOffScreenShowingItsBoxes()
    {
        Begin();
        var dragon = Creature<Dragon>(new Vector3(2, 0, 0));
        // Gives the animator the "sleep" state that the caged dragon plays until it is woken.
        dragon.Animator.AddState("sleep");
        dragon.Type = Dragon.DragonBehaviorType.CAGED;
        dragon.Size = DragonType.SMALL;
        dragon.BoxesHolder = new GameObject("boxes");
        // The boxes start hidden; the last checks expect them shown once the flight ends.
        dragon.BoxesHolder.SetActive(false);
        Engine.Step();
        Assert.True(dragon.Animator.GetCurrentAnimatorStateInfo(0).IsName("sleep"));

        // After WakeUp, the dragon stays in EmptyState a little under 2 s, so it is still there at
        // 1.9 s and flying by 2.1 s. By 6.6 s it rests at the x of viewport 1.1, just past the
        // right edge of the screen.
        dragon.WakeUp();
        Engine.Run(1.9f);
        Assert.IsType<EmptyState>(StateOf(dragon));
        Engine.Run(.2f);
        Assert.IsType<DragonFlyState>(StateOf(dragon));
        Engine.Run(4.5f);
        Assert.IsType<EmptyState>(StateOf(dragon));
        Assert.True(dragon.BoxesHolder.activeSelf);
        Assert.Equal(Camera.main.ViewportToWorldPoint(new Vector3(1.1f, 1.1f)).x, dragon.transform.position.x, 3);
    }

    [Fact]
    public void Pegasus_EatsOnceItsFeederIsFilled_ThenGuardsItsFirstPoint_FightingEnemiesThatCome()
    {
        // Spur at (4, 1), linked to road index 2 at (4, 0), under the feeder.
        Begin(new Vector2(4, 1));
        Worker<Worker>(Vector3.zero, E_PEOPLE_TYPE.E_WORKER);
        // food is a 1 s time state that starts only manually and leads back to "fill".
        var food = new StateInfo { StateName = "food", WorkerType = E_PEOPLE_TYPE.E_TIME, WorkTime = 1f, ManualStart = true, NextState = "fill" };
        var feeder = Field(new Vector3(4, 1.2f, -1), Work("fill", 1f), food);
        // No interactable. The patrol graph holds local points 0, -4 and -8 from x = 8.
        var pegasus = Creature<Pegasus>(new Vector3(8, 0, 0), null, Vector3.zero, new Vector3(-4, 0, 0), new Vector3(-8, 0, 0));
        pegasus.Feeder = feeder;
        pegasus.PatrolSpeed = 1f;
        pegasus.RunSpeed = 4f;
        pegasus.gameObject.AddComponent<FightingWeapon>().Damage = 10f;
        var skeleton = EnemyPrefab<CEnemy>("skeleton", EnemyType.SKELETON, 10f).gameObject;
        // The skeleton spawns at x = 8 after 9 s, once the pegasus is patrolling again after
        // eating.
        SpawnPoint(new Vector3(8, 0, 0), skeleton).StartDelay = 9f;
        Engine.Run(2f);
        Assert.IsType<PegasusPatrolState>(StateOf(pegasus));

        // The worker fills the feeder. Within 3 s the pegasus is eating, and 2 s later it has been
        // fed once and is patrolling again.
        Click(feeder.gameObject);
        Engine.Run(3f);
        Assert.IsType<PegasusEatState>(StateOf(pegasus));
        Engine.Run(2f);
        Assert.Equal(1, pegasus.FeededTimes);
        Assert.IsType<PegasusPatrolState>(StateOf(pegasus));
        // Three seconds later the pegasus fights the skeleton. Three more seconds and it patrols
        // again, with no enemy left active.
        Engine.Run(3f);
        Assert.IsType<PegasusFightState>(StateOf(pegasus));
        Engine.Run(3f);
        Assert.IsType<PegasusPatrolState>(StateOf(pegasus));
        Assert.Empty(CUnitController.Instance.ActiveEnemies);
    }

    [Fact]
    public void KireneanDoe_WaitsWhileItsRoadIsDangerous_ThenLocksTheFieldToEat_ScaringWorkersOnTheWay()
    {
        // Spur at (6, 1) under the field; the worker already stands at x = 6 beside it.
        Begin(new Vector2(6, 1));
        var worker = Worker<Worker>(new Vector3(6, 0, 0), E_PEOPLE_TYPE.E_WORKER);
        worker.Config.IdleWaitTime = 100f;
        var field = Field(new Vector3(6, 1.2f, -1), Work("harvest", 1f), Work("blocked", 1f));
        // The rock at x = 4 with danger weight 1 makes the doe's road dangerous until its weight
        // is cleared.
        var rock = Field(new Vector3(4, 0, -1));
        rock.DangerWeight = 1;
        var doe = Creature<KireneanDoe>(Vector3.zero, new[] { Work("catch", 1f) });
        // The doe's own sphere collider doubles as its threat zone.
        doe.ThreatZoneCollider = doe.GetComponent<SphereCollider>();
        // One point config: the doe spawns at x = 0, waits at x = 4 and targets the field.
        doe.PointsConfig.Add(new KireneanDoePointConfig
        {
            TargetField = field, TargetWaitPosition = At(4).transform, TargetSpawnPosition = At(0).transform
        });
        // After 4 s with the danger in place, the doe is stopped at x = 2 and the field is still
        // unlocked.
        Engine.Run(4f);
        Assert.Equal(2f, doe.transform.position.x, 3);
        Assert.False(field.MouseEvents.InteractionLock);

        // Once the danger is cleared, the doe reaches x = 6. It locks the field, plays "eat" and
        // has scared the worker standing there.
        rock.DangerWeight = 0;
        Until(() => field.MouseEvents.InteractionLock);
        Assert.Equal(6f, doe.transform.position.x, 3);
        Assert.True(doe.Animator.GetCurrentAnimatorStateInfo(0).IsName("eat"));
        Assert.IsType<ScaredState>(StateOf(worker));
    }

    [Fact]
    public void GoldenSheep_StepsOneWaypointPerNewState_AndLeavesByTheDoorWhenDone()
    {
        Begin();
        // a lasts 0.5 s and b lasts 4 s; neither needs a worker.
        var a = new StateInfo { StateName = "a", WorkerType = E_PEOPLE_TYPE.E_TIME, WorkTime = .5f };
        var b = new StateInfo { StateName = "b", WorkerType = E_PEOPLE_TYPE.E_TIME, WorkTime = 4f };
        var sheep = Creature<GoldenSheep>(new Vector3(2, 0, -1), new[] { a, b }, new Vector3(4, 0, 0));
        Engine.Run(1f);
        // Moving to the waypoint once a ends, and unclickable while it moves.
        Assert.IsType<GoldenSheepMoveState>(StateOf(sheep));
        Assert.True(sheep.InteractableObject.MouseEvents.IsInteractionDisabled);
        Engine.Run(2f);
        // At the waypoint the sheep stands idle at x = 4 with danger weight 1.
        Assert.IsType<StandIdleState>(StateOf(sheep));
        Assert.Equal(4f, sheep.transform.position.x, 3);
        Assert.Equal(1f, sheep.InteractableObject.DangerWeight);

        // When b ends, the sheep is disabled back at x = 2 and cannot be clicked.
        Until(() => StateOf(sheep) is InvisibleDisabledState);
        Assert.Equal(2f, sheep.transform.position.x, 3);
        Assert.True(sheep.InteractableObject.MouseEvents.IsInteractionDisabled);
    }

    [Fact]
    public void CaughtCharacterLeavesHiddenByTheDoor_LivingArmorWalksOnlyWhenCalled()
    {
        Begin();
        // A single 0.5 s catch state. Once it ends, the character is hidden and disabled.
        var caught = Creature<CatchableCharacter>(new Vector3(6, 0, -1), new[]
        {
            new StateInfo { StateName = "catch", WorkerType = E_PEOPLE_TYPE.E_TIME, WorkTime = .5f }
        });
        // No interactable. Local graph points 0 and -8 from x = 8, and the armor stays put until
        // it is called.
        var armor = Creature<LivingArmor>(new Vector3(8, 0, 0), null, Vector3.zero, new Vector3(-8, 0, 0));
        Engine.Run(2f);
        Assert.IsType<InvisibleDisabledState>(StateOf(caught));
        Assert.False(caught.IsVisible);
        Assert.Equal(8f, armor.transform.position.x);

        // MoveToPoint leaves the armor at x = 8 for the first 0.9 s. Within 2 s more it stands
        // idle at x = 2.
        armor.MoveToPoint();
        Engine.Run(.9f);
        Assert.Equal(8f, armor.transform.position.x);
        Engine.Run(2f);
        Assert.IsType<StandIdleState>(StateOf(armor));
        Assert.Equal(2f, armor.transform.position.x, 3);
    }

    [Fact]
    public void Job18_AmbientLife_AnimalsWanderInTheirArea_BirdsFlyFromTheEdges_AnimatorsPickAtRandom()
    {
        Begin();
        var deer = new GameObject("deer");
        deer.transform.position = new Vector3(3, 2, 0);
        var deerAnimator = deer.AddComponent<Animator>();
        // The test expects the deer to write a nonzero value to h_orientation while it wanders.
        deerAnimator.AddParameter("h_orientation");
        // The deer starts at (3, 2) with width 2, and the loop below checks it stays within x =
        // 2..4 at y = 2.
        deer.AddComponent<BaseAnimal>().width = 2f;
        var bird = new GameObject("bird");
        bird.AddComponent<Animator>();
        bird.AddComponent<BaseBird>();
        var bird3D = new GameObject("bird3D").AddComponent<CBird3D>();
        var flag = new GameObject("flag").AddComponent<Animator>();
        var pick = ScriptableObject.CreateInstance<RandomNextAnimation>();
        // Weights for three clips, of which only the second is nonzero.
        pick.TransitionProbabilities.AddRange(new[] { 0f, 1f, 0f });
        // The wave state starts at random: after the first step, transitionIndex is 1 and speed
        // falls between 0.9 and 1.2.
        flag.AddState("wave", 1f, null, ScriptableObject.CreateInstance<StartRandomSetting>());
        flag.AddState("rest", 1f, null, pick);
        Engine.Step();

        // A 2D bird starts where |x| = 10 or |y| = 5.6. The 3D bird starts outside ±8.8 by ±5, at
        // depth -20.
        Assert.True(Mathf.Abs(bird.transform.position.x) == 10f || Mathf.Abs(bird.transform.position.y) == 5.6f);
        Vector3 start3D = bird3D.transform.position;
        Assert.True(Mathf.Abs(start3D.x) > 8.8f || Mathf.Abs(start3D.y) > 5f);
        Assert.Equal(-20f, start3D.z);
        Assert.Equal(1, flag.GetInteger("transitionIndex"));
        Assert.InRange(flag.GetFloat("speed"), .9f, 1.2f);
        flag.Play("rest");
        // The only weighted clip, counted from 1.
        Assert.Equal(2, flag.GetInteger("transitionIndex"));

        // Both bounds start at the deer's x of 3 and widen over 600 steps.
        float minX = 3f, maxX = 3f;
        for (int i = 0; i < 600; i++)
        {
            Engine.Step();
            Assert.Equal(2f, deer.transform.position.y);
            minX = Mathf.Min(minX, deer.transform.position.x);
            maxX = Mathf.Max(maxX, deer.transform.position.x);
        }

        Assert.InRange(minX, 2f, 4f);
        Assert.InRange(maxX, 2f, 4f);
        // Besides staying in bounds, the deer must actually move, its x spreading over more than
        // 0.1.
        Assert.True(maxX - minX > .1f);
        Assert.NotEqual(0f, deerAnimator.GetFloat("h_orientation"));
        Assert.NotEqual(start3D, bird3D.transform.position);

        // A flock starts on the border of the birds' rectangle (-10, -5.6, 20 x 11.2).
        var flock = new Transform[20];
        for (int i = 0; i < flock.Length; i++)
        {
            flock[i] = new GameObject("bird").AddComponent<Animator>().transform;
            flock[i].gameObject.AddComponent<BaseBird>();
        }
        // After one step, each of the twenty birds must lie within the rectangle, with 0.001
        // allowed for float error, and exactly on one of its sides.
        Engine.Step();
        foreach (var p in flock)
        {
            Assert.True(Mathf.Abs(p.position.x) <= 10.001f && Mathf.Abs(p.position.y) <= 5.601f
                && (Mathf.Abs(p.position.x) == 10f || Mathf.Abs(p.position.y) == 5.6f), p.position.ToString());
        }
    }

    [Fact]
    public void MoveCurves_ParabolaPeaksAQuarterOfItsLengthUp_BothCurvesEndOnTheirTarget()
    {
        Begin();
        Transform arc = new GameObject("arc").transform, line = new GameObject("line").transform;
        var host = arc.gameObject.AddComponent<MoveCurves>();
        // Both coroutines run on the one MoveCurves host; the line's object needs no component of
        // its own.
        host.StartCoroutine(MoveCurves.Parabola(arc, new Vector3(4, 0, 0), 4f));
        host.StartCoroutine(MoveCurves.Line(line, new Vector3(0, 3, 0), 7f));
        // Half a second in, the arc is halfway along x at about 0.81 high. By 1.1 s both objects
        // sit exactly on their targets.
        Engine.Run(.5f);
        Assert.Equal(2f, arc.position.x, 1);
        Assert.Equal(.8120834f, arc.position.y, 2);
        Engine.Run(.6f);
        Assert.Equal(new Vector3(4, 0, 0), arc.position);
        Assert.Equal(new Vector3(0, 3, 0), line.position);
    }

    [Fact]
    public void Job21_Highlights_RefusedClickFlashesRed_RewardBounces_HoverGlows_EnemyCircleShows()
    {
        // Spur at (4, 1), linked to road index 2, under the field.
        var gold = Begin(new Vector2(4, 1));
        var grow = new StateInfo { StateName = "grow", WorkerType = E_PEOPLE_TYPE.E_TIME, WorkTime = 1f };
        // Ending grow pays one gold, which makes the image bounce below.
        grow.Reward[gold] = 1;
        var field = Field(new Vector3(4, 1.2f, -1), grow, Work("harvest", 1f));
        var image = field.transform.Find("image");
        var material = image.GetComponent<SpriteRenderer>().sharedMaterial;
        var skeleton = EnemyPrefab<CEnemy>("skeleton", EnemyType.SKELETON, 10f);
        // A renderer for the skeleton's "circle" child; this is the HitCircle found later.
        skeleton.transform.Find("circle").gameObject.AddComponent<SpriteRenderer>();
        SpawnPoint(new Vector3(8, 0, 0), skeleton.gameObject);
        Engine.Step();

        // A time state refuses clicks.
        Click(field.gameObject);
        // 0.35 s after the refused click, the tint is red (r above 0.3, g near 0) and no highlight
        // shows.
        Engine.Run(.35f);
        Color tint = material.GetColor("_TintColor");
        Assert.True(tint.r > .3f && tint.g < .01f);
        Assert.Equal(0f, material.GetFloat("_HighlightVisibility"));

        // Up to 240 steps for the reward to change the image's scale. 0.6 s later, both scale and
        // tint are back to their defaults.
        bool bounced = false;
        for (int i = 0; i < 240 && !bounced; i++)
        {
            Engine.Step();
            bounced = image.localScale != Vector3.one;
        }

        Assert.True(bounced);
        Engine.Run(.6f);
        Assert.Equal(Vector3.one, image.localScale);
        Assert.Equal(default(Color), material.GetColor("_TintColor"));

        // Button 2 points without clicking: to the enemy, back to the field, then away.
        var circle = Object.FindObjectOfType<HitCircle>().GetComponent<SpriteRenderer>();
        Assert.False(circle.enabled);
        // Button 2 over the enemy shows its circle. Over the field it hides the circle and sets
        // the highlight to 1, and over empty ground at (0, -4) the highlight drops to 0.
        Click(circle.gameObject, 2);
        Engine.Step();
        Assert.True(circle.enabled);
        Click(field.gameObject, 2);
        Engine.Step();
        Assert.False(circle.enabled);
        Assert.Equal(1f, material.GetFloat("_HighlightVisibility"));
        Click(At(0, -4), 2);
        Engine.Step();
        Assert.Equal(0f, material.GetFloat("_HighlightVisibility"));
    }

    [Fact]
    public void HitImage_TintsEveryHitMaterialRendererBelowItThroughOneMaterial()
    {
        Begin();
        var house = new GameObject("house");
        // Inactive while the chain is built, so HitImage starts with all three renderers already
        // below it.
        house.SetActive(false);
        var renderers = new SpriteRenderer[3];
        Transform parent = house.transform;
        for (int i = 0; i < 3; i++)
        {
            renderers[i] = new GameObject("part").AddComponent<SpriteRenderer>();
            // The first two parts use materials named "hit_material"; the third uses one named
            // "plain".
            renderers[i].sharedMaterial = new Material { name = i < 2 ? "hit_material" : "plain" };
            renderers[i].transform.SetParent(parent);
            // Each part is nested under the previous one, making a chain three deep.
            parent = renderers[i].transform;
        }

        var hit = renderers[0].gameObject.AddComponent<HitImage>();
        house.SetActive(true);
        // The red reaches both hit_material renderers through one shared material, while the plain
        // material keeps the default tint.
        hit.SetBaseColor(Color.red);
        Assert.Same(renderers[0].sharedMaterial, renderers[1].sharedMaterial);
        Assert.Equal(Color.red, renderers[1].sharedMaterial.GetColor("_TintColor"));
        Assert.Equal(default(Color), renderers[2].sharedMaterial.GetColor("_TintColor"));
    }
}
