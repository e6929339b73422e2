/*
 * Runs whole-level scenarios on Level1 as LevelScene.Build lays it out. They cover prices and
 * refunds shown in the resource cells and bubble, walking and flying workers taking jobs and
 * carrying bags, and the hero fighting enemies. They also cover tutorial hints and their event
 * triggers, weather, spawn points, patrols, threat zones and finishing the level. Each test
 * rebuilds the world, then drives it with clicks and by stepping time, mostly through Until, which
 * steps until a condition holds or its time runs out. Objects are mostly looked up by type with
 * FindObjectOfType.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using game;
using Interactable;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests
{
    // A fresh world holding Level1: road points 0..5 at x = -2..8 (y 0) and point 6 at (2, 1) by the field;
    // the base drop point at x = -2, the worker and the hero at the door (x = 0), the skeleton's spawn at x = 8;
    // 5 gold, 6 wheat to finish, the field's "harvest" costs 2 gold and bags 3 wheat.
    private static CLevelController Level1(string dataPath = null)
    {
        Engine.Reset();
        // A caller can pass the same folder twice to carry saved data from one build into the
        // next, as the tutorial-off test does.
        Application.persistentDataPath = dataPath ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        LevelScene.Build();
        return CLevelController.Instance;
    }

    /// <summary>
    /// The sprite shown in a resource cell identifies that resource; the tests use cell 0 as gold
    /// and cell 1 as wheat.
    /// </summary>
    private static Sprite Resource(int cell) => CLevelController.Instance.ResourceCells[cell].GetComponent<Image>().sprite;

    private static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    private static BaseState StateOf(Component character) => character.GetComponent<CharacterStateMachine>().CurrentState;

    private static void Click(Component target, int button = 0)
    {
        LevelScene.Click(target.gameObject, button);
        Engine.Step();
    }

    // Steps until done (at most the given seconds) and asserts it came.
    private static void Until(Func<bool> done, float seconds = 10f)
    {
        // At 60 steps a second, the default 10 s allows up to 600 steps; the assertion after the
        // loop fails if the condition never held.
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            Engine.Step();
        }

        Assert.True(done());
    }

    private static T Add<T>(Component to) where T : Component => to.gameObject.AddComponent<T>();

    // An inactive tutorial canvas: add its hints, then CTutorialControl, then activate it.
    private static GameObject Tutorial()
    {
        var root = new GameObject("Tutorial");
        root.SetActive(false);
        root.AddComponent<Canvas>();
        return root;
    }

    // A hidden hint (a panel child with its text) pointing at the objects, with an arrow prefab.
    private static CTutorialHint Hint(GameObject tutorial, params GameObject[] pointAt)
    {
        var go = new GameObject("hint");
        go.transform.SetParent(tutorial.transform, false);
        // The panel's Text is where the tutorial test reads a shown hint's text from.
        new GameObject("panel").AddComponent<Text>().transform.SetParent(go.transform, false);
        go.SetActive(false);
        var hint = go.AddComponent<CTutorialHint>();
        hint.ObjectsToPoint.AddRange(pointAt);
        // Each hint gets its own arrow prefab, made through the engine.
        hint.TutorialArrowPrefab = Engine.CreatePrefab("arrow").AddComponent<CTutorialArrow>();
        return hint;
    }

    [Fact]
    public void Job11_LevelEconomy_PaysAndRefundsPrices_InTheCellsAndBubble_AndRaisesTheLevelEvents()
    {
        var level = Level1();
        var field = Find<InteractableObject>();
        Sprite gold = Resource(0);
        var log = new List<string>();
        level.OnLevelStarted.AddListener(() => log.Add("started"));
        // Logs the gold count on every resource change, so the log shows the value after each
        // payment or refund.
        level.OnResourceCountChange.AddListener(() => log.Add("gold " + level.Resources[gold]));
        level.OnRoadDangerChange.AddListener(() => log.Add("danger"));
        level.OnEnemyDefeated.AddListener(e => log.Add("defeated " + e.Config.Type));
        // By the end of these 1.2 s the level has raised OnLevelStarted and the gold cell shows
        // the starting 5.
        Engine.Run(1.2f);
        var cell = level.ResourceCells[0].GetComponentInChildren<Text>();
        Assert.Equal("5", cell.text);

        // The click pays the field's 2 gold (5 - 2 = 3) and opens the bubble with the state's name
        // and its price line.
        Click(field);
        Assert.Equal("3", cell.text);
        Assert.True(level.Bubble.gameObject.activeSelf);
        Assert.Equal("harvest", level.Bubble.Text.text);
        Assert.Equal("-2 gold +3 wheat E_WORKER", level.Bubble.PriceText.text);
        // The right click refunds the 2 gold, back to 5.
        Click(field, 1);
        Assert.Equal("5", cell.text);
        // No step follows these two lines, so the danger change and the defeat must both be raised
        // at once.
        field.DangerWeight = 1;
        Find<CEnemy>().DealDamage(10f);
        // Each event appears once, in the order it happened.
        Assert.Equal(new[] { "started", "gold 3", "gold 5", "danger", "defeated SKELETON" }, log);
    }

    [Fact]
    public void Job12_WorkerOrder_RunsToTheField_WorksIt_CarriesTheBagToTheDropPoint_AndGoesHome()
    {
        var level = Level1();
        var field = Find<InteractableObject>();
        var worker = Find<Worker>();
        Sprite wheat = Resource(1);
        // Captured now, while harvest is current, so its progress can be read during the work.
        var harvest = field.CurrentStateData;
        int newStates = 0;
        field.StatesApi.OnNewCurrentState.AddListener(_ => newStates++);
        Engine.Run(1.2f);
        Assert.IsType<HomeIdleState>(StateOf(worker));

        Click(field);
        // Click has already stepped once, so the order has reached the worker.
        Assert.IsType<MovingToWorkState>(StateOf(worker));
        Until(() => StateOf(worker) is WorkingState);
        // One road point short of the field's, in front of it.
        Assert.Equal((2f, 0f), (worker.transform.position.x, worker.transform.position.y));
        Engine.Run(1f);
        // A second into the work, harvest has made between a tenth and two fifths of its progress.
        Assert.InRange(harvest.Transition.Progress, .1f, .4f);
        Until(() => worker.Bag != null);
        Assert.Equal(3, worker.Bag[wheat]);
        Assert.IsType<MoveWithBagState>(StateOf(worker));
        // The field has moved on to its next state once, when harvest ended.
        Assert.Equal(1, newStates);
        Until(() => StateOf(worker) is HomeIdleState);
        // The 3 wheat reach the level only at the drop point; after that the bag is empty and the
        // worker is back at the door, x = 0.
        Assert.Equal(3, level.Resources[wheat]);
        Assert.Null(worker.Bag);
        Assert.Equal(0f, worker.transform.position.x);
    }

    [Fact]
    public void WorkerOrder_CancelledOnTheFirstStretch_WalksHomeBeforeResting()
    {
        Level1();
        var field = Find<InteractableObject>();
        var worker = Find<Worker>();
        Engine.Run(1.2f);
        Click(field);
        // Cancels once the worker is past x = 1, out on the road.
        Until(() => worker.transform.position.x > 1f);

        Click(field, 1);
        Until(() => StateOf(worker) is HomeIdleState);
        // The worker walks all the way back to the door at x = 0 before resting.
        Assert.Equal(0f, worker.transform.position.x);
    }

    [Fact]
    public void Job13_FlyingWorkers_FlyToTheirJobs_TakeTheBagsToTheBaseDropPoint_AndFlyHome()
    {
        var level = Level1();
        Sprite wheat = Resource(1);
        var raven = LevelScene.Worker<RavenWorker>(new Vector3(4, 0, 0), E_PEOPLE_TYPE.E_RAVEN);
        var carpet = LevelScene.Worker<CarpetWorker>(new Vector3(6, 0, 0), E_PEOPLE_TYPE.E_MERCENARY);
        carpet.transform.SetParent(new GameObject("workplace").AddComponent<CarpetWorkplaceController>().transform);
        var fields = new[] { (E_PEOPLE_TYPE.E_RAVEN, new Vector3(0, 2, -1)), (E_PEOPLE_TYPE.E_MERCENARY, new Vector3(2, 3, -1)) }
            .Select(f =>
            {
                // Each field holds one 1 s state for its own worker type, rewarding 1 wheat into
                // the worker's bag instead of straight to the level.
                var work = LevelScene.Work("gather", 1f, f.Item1);
                work.Reward[wheat] = 1;
                work.RewardToBag = true;
                return LevelScene.Field(f.Item2, work);
            }).ToArray();
        var dropsAt = new List<float>();
        // Logs the leftmost of the two x positions at each change; at a drop, that is the worker
        // standing at the base drop point, x = -2.
        level.OnResourceCountChange.AddListener(() => dropsAt.Add(Math.Min(raven.transform.position.x, carpet.transform.position.x)));
        Engine.Run(1.2f);

        Click(fields[0]);
        Click(fields[1]);
        Assert.IsType<FlyingToWork>(StateOf(raven));
        Assert.IsType<FlyingToWork>(StateOf(carpet));
        Until(() => StateOf(raven) is FlyWithBagState);
        // The raven picks up its bag above its field, at x = 0.
        Assert.Equal(0f, raven.transform.position.x);
        Until(() => StateOf(carpet) is CarpetMovingBack);
        // Up to 15 s for both to come home: the raven ends in HomeIdleState and the carpet in
        // EmptyState.
        Until(() => StateOf(raven) is HomeIdleState && StateOf(carpet) is EmptyState, 15f);
        // The clicks pay an empty price, then the bags come in.
        Assert.Equal(new[] { 4f, 4f, -2f, -2f }, dropsAt);
        Assert.Equal(2, level.Resources[wheat]);
        // Both are back where they started, at 4 and 6, with 1 + 1 = 2 wheat delivered.
        Assert.Equal((4f, 6f), (raven.transform.position.x, carpet.transform.position.x));

        // A plain fly order: the carpet is busy while flying and free again once it is at (6, 2).
        carpet.StateMachine.SetState(new FlyToPointState(carpet.CharacterController, new Vector3(6, 2, 0)));
        Assert.False(carpet.IsFree());
        Until(() => carpet.IsFree());
        Assert.Equal(new Vector2(6, 2), (Vector2)carpet.transform.position);
    }

    [Fact]
    public void FlyingWorkers_CancelledOnTheWay_FlyHomeBeforeResting()
    {
        Level1();
        var raven = LevelScene.Worker<RavenWorker>(new Vector3(4, 0, 0), E_PEOPLE_TYPE.E_RAVEN);
        var carpet = LevelScene.Worker<CarpetWorker>(new Vector3(6, 0, 0), E_PEOPLE_TYPE.E_MERCENARY);
        var fields = new[] { (E_PEOPLE_TYPE.E_RAVEN, new Vector3(0, 2, -1)), (E_PEOPLE_TYPE.E_MERCENARY, new Vector3(2, 3, -1)) }
            .Select(f => LevelScene.Field(f.Item2, LevelScene.Work("gather", 1f, f.Item1))).ToArray();
        Engine.Run(1.2f);
        Click(fields[0]);
        Click(fields[1]);
        // Cancels once each has left its start, the raven below x = 3 and the carpet below x = 5.
        Until(() => raven.transform.position.x < 3f && carpet.transform.position.x < 5f);

        Click(fields[0], 1);
        Click(fields[1], 1);
        Until(() => StateOf(raven) is HomeIdleState && StateOf(carpet) is EmptyState);
        // Both fly back to their starting x before resting.
        Assert.Equal((4f, 6f), (raven.transform.position.x, carpet.transform.position.x));
    }

    [Fact]
    public void Job14_Enemy_AClickSendsTheHeroAtAPrice_RefundedOnCancel_TheFightEmptiesItsBar_ItsDeathCountsForAnAward()
    {
        var level = Level1();
        // Set on the prefab before the spawn in the first 1.2 s, so the spawned enemy is a wolf
        // and its death counts toward the wolf award.
        Find<EnemySpawnPoint>().EnemyPrefab.GetComponent<CEnemy>().Config.Type = EnemyType.WOLF;
        var hero = Find<BaseHero>();
        Sprite gold = Resource(0);
        Engine.Run(1.2f);
        var enemy = Find<CEnemy>();
        // Passing true finds the bar while it is still inactive.
        var bar = enemy.GetComponentInChildren<CProgressBar>(true);

        // Sending the hero costs 1 gold here (5 - 1 = 4), and the right click refunds it.
        Click(enemy);
        Assert.Equal(4, level.Resources[gold]);
        Assert.IsType<FollowEnemyState>(StateOf(hero));
        Click(enemy, 1);
        Assert.Equal(5, level.Resources[gold]);
        Assert.IsNotType<FollowEnemyState>(StateOf(hero));

        Click(enemy);
        Until(() => StateOf(hero) is FightingState);
        Assert.IsType<EnemyFightState>(enemy.StateMachine.CurrentState);
        // The bar is hidden when the fight starts; 0.6 s in, it is shown at half fill.
        Assert.False(bar.gameObject.activeSelf);
        Engine.Run(.6f);
        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal(.5f, bar.Fill.localScale.x);
        Until(() => enemy.StateMachine.CurrentState is EnemyDieState);
        Assert.Equal(1, GameController.Instance.Profile.GetCollectable(AwardCollectableType.KILL_X_WOLFS));
        // The enemy is deactivated some time after it enters EnemyDieState.
        Until(() => !enemy.gameObject.activeSelf);
    }

    [Fact]
    public void Job19_Tutorial_HintsShowOneAtATime_WithArrows_WhenTheirTriggersFire_AndHideOnTriggerOrTime()
    {
        var level = Level1();
        var field = Find<InteractableObject>();
        var wheatCell = level.ResourceCells[1];
        // Moved, so the last arrow's position can be checked against this cell.
        wheatCell.transform.position = new Vector3(5, 4, 0);
        var root = Tutorial();
        var first = Hint(root, field.gameObject);
        // First hint: it points at the field and shows at once; with HideTrigger set, the start of
        // harvest hides it instead of showing it.
        var started = Add<StateStartedEventTrigger>(first);
        (started.Object, started.StateName, started.HideTrigger) = (field, "harvest", true);
        var second = Hint(root);
        // Second hint: shown when harvest finishes, for a CustomShowTime of 1 s.
        second.CustomShowTime = 1f;
        var finished = Add<StateFinishedEventTrigger>(second);
        (finished.Object, finished.StateName) = (field, "harvest");
        var third = Hint(root);
        // Third hint: shown once there are 3 wheat, pointing at the dynamic object its trigger
        // supplies, which turns out to be the wheat cell.
        third.PointToDynamicObject = true;
        var enough = Add<EnoughResourcesEventTrigger>(third);
        (enough.ResourceList, enough.SetDynamicPointerObject) = (new ResourceList { [Resource(1)] = 3 }, true);
        root.AddComponent<CTutorialControl>().TutorialCycleTimeout = .2f;
        root.SetActive(true);
        Engine.Run(.5f);
        Assert.True(first.gameObject.activeSelf);
        Assert.Equal("Tutorial0_1", first.GetComponentInChildren<Text>().text);
        var arrow = root.GetComponentInChildren<CTutorialArrow>();
        Assert.Equal(new Vector3(2, 1.2f, -3), arrow.transform.position);

        Click(field);
        // The start of harvest hides the first hint and its arrow; IsShown stays true once the
        // hint has been shown.
        Until(() => first.IsShown);
        Assert.False(first.gameObject.activeSelf || arrow.gameObject.activeSelf || second.gameObject.activeSelf);
        Until(() => second.gameObject.activeSelf);
        Until(() => level.Resources.GetValueOrDefault(Resource(1)) == 3);
        // The 3 wheat are in, but the third hint waits while the second is still up, so hints show
        // one at a time.
        Assert.False(third.gameObject.activeSelf);
        // Within 2 s the second hint's 1 s runs out and the third appears; only one arrow is left,
        // on the wheat cell.
        Until(() => third.gameObject.activeSelf, 2f);
        Assert.True(second.IsShown && !second.gameObject.activeSelf);
        Assert.Equal((Vector2)wheatCell.transform.position, (Vector2)root.GetComponentsInChildren<CTutorialArrow>().Single().transform.position);
    }

    [Fact]
    public void Job20_Weather_DroughtLengthensTheFieldCooldown_FiresItsTrigger_AndRulesItsSpawnPoint()
    {
        var level = Level1();
        var weather = level.WeatherController = new GameObject("Weather").AddComponent<WeatherController>();
        // The weather changes to drought at 1 s, back to none at 3 s and to drought again at 4 s.
        weather.ChangeTimes.AddRange(new[] { 1f, 3f, 4f });
        weather.Weathers.AddRange(new[] { WeatherTypes.DROUGHT, WeatherTypes.NONE, WeatherTypes.DROUGHT });
        var cooldown = new StateInfo { StateName = "cooldown", WorkerType = E_PEOPLE_TYPE.E_TIME, WorkTime = 2f };
        // Harvest, then a 2 s cooldown whose WorkTime the drought changes.
        var field = LevelScene.Field(new Vector3(4, 1.2f, -1), LevelScene.Work("harvest", 1f), cooldown);
        var dry = new GameObject("drought");
        dry.SetActive(false);
        dry.transform.SetParent(field.transform, false);
        // One unit back along z puts it in front of the field, so clicks reach the drought object.
        dry.transform.localPosition = Vector3.back;
        dry.AddComponent<SphereCollider>();
        dry.AddComponent<MouseEvents>();
        var drying = dry.AddComponent<InteractableObject>();
        drying.States.Add(LevelScene.Work("init", 1f));
        // Its single 1 s "init" work deactivates the drought object when done, which is how the
        // worker waters it at the end.
        drying.DeactivateOnFinish = true;
        dry.AddComponent<Drought>();
        // Activated only once every component is in place.
        dry.SetActive(true);
        var trigger = new GameObject("trigger").AddComponent<WeatherEventTrigger>();
        trigger.WeatherType = WeatherTypes.DROUGHT;
        trigger.Init();
        // The spawn point works in the drought once its trigger has fired.
        var spawn = Find<EnemySpawnPoint>();
        spawn.TargetWeather = WeatherTypes.DROUGHT;
        var manual = Add<ManualEventTrigger>(spawn);
        var enemies = new List<IEnemy>();
        spawn.OnEnemySpawned.AddListener(enemies.Add);

        Engine.Run(.5f);
        manual.ActivateTrigger();
        // At 0.9 s the weather has not changed yet: there is no drought object, the trigger has
        // not fired and no enemy has spawned.
        Engine.Run(.4f);
        Assert.False(dry.activeSelf || trigger.CheckIfTriggered());
        Assert.Empty(enemies);
        Engine.Run(.2f);
        // By 1.1 s the drought has come: its object is shown, the trigger has fired, the cooldown
        // reads 12 s instead of 2 and the spawn point has sent one enemy.
        Assert.True(dry.activeSelf && trigger.CheckIfTriggered());
        Assert.Equal(12f, cooldown.WorkTime);
        Assert.Single(enemies);
        // At 3.1 s the weather is none: the drought object is gone, the cooldown is back to 2 s,
        // and the enemy heads back and is deactivated with no second spawn.
        Engine.Run(2f);
        Assert.False(dry.activeSelf);
        Assert.Equal(2f, cooldown.WorkTime);
        Assert.IsType<EnemyMoveBackState>(enemies[0].StateMachine.CurrentState);
        Until(() => !enemies[0].CharacterController.gameObject.activeSelf);
        Assert.Single(enemies);
        // A second drought, watered by the worker.
        Until(() => dry.activeSelf);
        Assert.Equal(12f, cooldown.WorkTime);
        Click(drying);
        Until(() => !dry.activeSelf);
        Assert.Equal(2f, cooldown.WorkTime);
    }

    [Fact]
    public void LevelGoal_FinishesTheLevelOnce_TheFrameAfter_SavesItsStatistics_ThenLoadsTheMap()
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // Loads Level1 as a real scene, so the test can watch the switch to MapScene.
        FrontEndScenes.RegisterAll();
        SceneManager.LoadScene("Level1");
        Engine.Step();
        var level = CLevelController.Instance;
        // With these medal times, a finish at about 2 s is asserted below to earn medal 2.
        level.MedalTimes.AddRange(new[] { 60f, 1f });
        int finished = 0;
        level.OnLevelFinished.AddListener(() => finished++);
        Engine.Run(2f);

        // Six wheat meet the level's goal, but the finish comes only on the frame after, so
        // nothing has been raised yet.
        level.AddResources(new ResourceList { [Resource(1)] = 6 });
        Assert.Equal(0, finished);
        Engine.Step();
        // Wheat added after the goal is met does not finish the level a second time.
        level.AddResources(new ResourceList { [Resource(1)] = 1 });
        Engine.Run(1f);
        Assert.Equal(1, finished);
        var stats = GameController.Instance.Profile.GetLevelStats(0);
        // The finish is saved once, at about the 2 s mark, with medal 2 and a best score of 2000.
        Assert.Equal((1, 2, 2000), (stats.CompleteCount, stats.Medal, stats.BestScore));
        Assert.InRange(stats.LastCompleteTime, 1.9f, 2.1f);
        // The map is not loaded within 1.9 s more, only after that.
        Engine.Run(1.9f);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Until(() => SceneManager.GetActiveScene().name == "MapScene");
    }

    [Fact]
    public void Worker_TakesNoJobThroughDanger_AndDropsOneWhenDangerComesOnItsWay_RefundingThePrice()
    {
        var level = Level1();
        var field = Find<InteractableObject>();
        var worker = Find<Worker>();
        Sprite gold = Resource(0);
        // Sits at x = 2 between the door and the field, behind the road in z; it blocks the way
        // only when given a danger weight.
        var danger = LevelScene.Field(new Vector3(2, 0, 5));
        Engine.Run(1.2f);
        danger.DangerWeight = 1;
        // With the way dangerous, the click is refused: no gold is paid and the worker stays home.
        Click(field);
        Assert.Equal(5, level.Resources[gold]);
        Assert.IsType<HomeIdleState>(StateOf(worker));

        danger.DangerWeight = 0;
        Click(field);
        Engine.Step();
        Assert.IsType<MovingToWorkState>(StateOf(worker));
        Assert.Equal(3, level.Resources[gold]);
        // Danger appearing mid-walk drops the job at once, with no step: the 2 gold come back, the
        // worker stops heading to work and its target is cleared.
        danger.DangerWeight = 1;
        Assert.Equal(5, level.Resources[gold]);
        Assert.IsNotType<MovingToWorkState>(StateOf(worker));
        Assert.Null(worker.CurrentTarget);
    }

    [Fact]
    public void Bag_GoesToTheFirstDropPointAcceptingAllOfIt()
    {
        var level = Level1();
        var worker = Find<Worker>();
        Sprite gold = Resource(0), wheat = Resource(1);
        // A drop point at x = 2 that takes only gold, and one at x = 6 that takes gold and wheat.
        foreach (var (x, accepted) in new[] { (2f, new[] { gold }), (6f, new[] { gold, wheat }) })
        {
            var drop = new GameObject("drop").AddComponent<ResourcesDropPoint>();
            drop.transform.position = new Vector3(x, 0, 0);
            drop.AcceptedResources.AddRange(accepted);
        }

        float dropX = 0;
        level.OnResourceCountChange.AddListener(() => dropX = worker.transform.position.x);
        Engine.Run(1.2f);
        Click(Find<InteractableObject>());
        // The bag of 3 wheat skips the nearer point at x = 2, which does not take wheat.
        Until(() => level.Resources.GetValueOrDefault(wheat) == 3);
        // One road point short of the drop point at x = 6.
        Assert.Equal(4f, dropX);
    }

    [Fact]
    public void Hero_IdlingAwayFromHome_FightsAnEnemyThatComesNear()
    {
        Level1();
        var hero = Find<BaseHero>();
        hero.HomePoint = CWaypoints.Instance.Points[0];
        // With home at point 0 and idle point 4 (x = 6), the hero walks out and waits there for 30
        // s, long enough for the enemy to come near.
        hero.StayIdlePoint = CWaypoints.Instance.Points[4];
        (hero.Config.IdleWaitTime, hero.IdleMoveSpeed) = (30f, 4f);
        Until(() => StateOf(hero) is FightingState);
        // The hero fights where it waits, at x = 6.
        Assert.Equal(6f, hero.transform.position.x);
        Assert.IsType<EnemyFightState>(Find<CEnemy>().StateMachine.CurrentState);
    }

    [Fact]
    public void SpawnPoint_WaitsItsStartDelay_KeepsItsLimits_AndReusesThePooledEnemyAfterItsCooldown_SummonsAside()
    {
        Level1();
        var spawn = Find<EnemySpawnPoint>();
        (spawn.StartDelay, spawn.SpawnCooldown, spawn.EnemiesLevelLimit) = (1f, 1f, 2);
        var spawned = new List<IEnemy>();
        spawn.OnEnemySpawned.AddListener(spawned.Add);
        // Nothing spawns before the 1 s start delay; one enemy is out by 2.9 s.
        Engine.Run(.9f);
        Assert.Empty(spawned);
        Engine.Run(2f);
        Assert.Single(spawned);

        // Two seconds of dying, then the cooldown.
        spawned[0].DealDamage(10f);
        // That makes 3 s in all: still one spawn 2.8 s after the kill, and a second by 3.3 s.
        Engine.Run(2.8f);
        Assert.Single(spawned);
        Engine.Run(.5f);
        Assert.Equal(2, spawned.Count);
        // The second spawn is the same pooled enemy object as the first.
        Assert.Same(spawned[0], spawned[1]);
        spawned[1].DealDamage(10f);
        // After the second death no third enemy comes, since the limit of 2 is reached.
        Engine.Run(5f);
        Assert.Equal(2, spawned.Count);

        spawn.Summon(spawn.EnemyPrefab, 1);
        Engine.Step();
        // FindObjectsOfType skips inactive objects, so the single match is the summoned enemy.
        var summoned = Object.FindObjectsOfType<CEnemy>().Single();
        Assert.True(summoned.IsSummoned);
        summoned.DealDamage(10f);
        Engine.Run(2.5f);
        // A summoned enemy is destroyed after dying rather than kept; Unity's == null is true for
        // a destroyed object.
        Assert.True(summoned == null);
    }

    [Fact]
    public void EnemyPatrol_WaitsWhereItIs_WhileTheWayToItsNextWaypointIsDangerous()
    {
        Level1();
        // The patrol: x = 8, then x = 4.
        Find<EnemySpawnPoint>().MovingGraphWaypoints[1] = CWaypoints.Instance.Points[3];
        Engine.Run(1.2f);
        var enemy = Find<CEnemy>();
        // Waits until the enemy is near x = 4, the far end of the patrol.
        Until(() => enemy.transform.position.x < 5f);

        // Danger at x = 6 lies on the way back to x = 8.
        LevelScene.Field(new Vector3(6, 1.2f, -1)).DangerWeight = 1;
        Engine.Run(3f);
        Assert.IsType<EnemyPatrolState>(enemy.StateMachine.CurrentState);
        // Three seconds on, it still patrols but has stayed at x = 4, to three decimal places.
        Assert.Equal(4f, enemy.transform.position.x, 3);
    }

    [Fact]
    public void ThreatZone_ScaresAWorkerOnItsWay_RefundingTheJob_ButNotWhileTheEnemyIsFrozen()
    {
        var level = Level1();
        var prefab = Find<EnemySpawnPoint>().EnemyPrefab;
        var zone = new GameObject("threat");
        zone.transform.SetParent(prefab.transform, false);
        // The threat zone, radius 4.5, and the ice block are put on the prefab before the enemy
        // spawns, so the spawned enemy has both.
        prefab.GetComponent<CEnemy>().Config.ThreatZoneCollider = zone.AddComponent<SphereCollider>();
        prefab.GetComponent<CEnemy>().Config.ThreatZoneCollider.radius = 4.5f;
        var ice = new GameObject("iceblock");
        ice.transform.SetParent(prefab.transform, false);
        ice.AddComponent<Animator>();
        ice.SetActive(false);
        var field = Find<InteractableObject>();
        var worker = Find<Worker>();
        Engine.Run(1.2f);
        var enemy = Find<CEnemy>();

        Click(field);
        // The worker meets the threat zone on its way and is scared, and its 2 gold are refunded,
        // back to 5.
        Until(() => StateOf(worker) is ScaredState);
        Assert.Equal(5, level.Resources[Resource(0)]);
        Until(() => StateOf(worker) is HomeIdleState);
        // Frozen within reach of the field.
        Until(() => enemy.transform.position.x < 6.3f);
        // Frozen for 3 s, the enemy leaves ActiveEnemies and no longer scares the worker, who
        // reaches work and keeps working.
        enemy.Freeze(3f);
        Assert.IsType<EnemyFrozenState>(enemy.StateMachine.CurrentState);
        Assert.DoesNotContain(enemy, level.GetUnitController().ActiveEnemies);
        Click(field);
        Until(() => StateOf(worker) is WorkingState);
        Engine.Run(1f);
        Assert.IsType<WorkingState>(StateOf(worker));
        // Within 6 s the freeze ends and the enemy is back in ActiveEnemies.
        Until(() => enemy.StateMachine.CurrentState is EnemyPatrolState, 6f);
        Assert.Contains(enemy, level.GetUnitController().ActiveEnemies);
        // Thaws once the ice block's one-second "hide" clip ends.
        enemy.Freeze(1f);
        Engine.Run(2.2f);
        Assert.IsType<EnemyPatrolState>(enemy.StateMachine.CurrentState);
    }

    [Fact]
    public void EventTriggers_EachKindFiresOnItsOwnEvent()
    {
        var level = Level1();
        var worker = Find<Worker>();
        Sprite gold = Resource(0);
        // One gold is short of the mill's price of 2, so the resource trigger cannot fire yet.
        level.Resources[gold] = 1;
        var danger = LevelScene.Field(new Vector3(2, 0, 5));
        // The danger at x = 2 keeps the mill unreachable until it is cleared.
        danger.DangerWeight = 1;
        var grind = LevelScene.Work("grind", 1f);
        grind.Price.Resources[gold] = 2;
        var go = new GameObject("mill");
        // The mill is assembled while inactive and activated once its state is added.
        go.SetActive(false);
        go.transform.position = new Vector3(4, 1, -1);
        go.AddComponent<SphereCollider>().radius = .6f;
        go.AddComponent<MouseEvents>();
        var mill = go.AddComponent<InteractableObject>();
        var building = go.AddComponent<BuildingWorkerController>();
        mill.States.Add(grind);
        go.SetActive(true);

        var hint = new GameObject("hint").AddComponent<CTutorialHint>();
        hint.ObjectsToPoint.Add(go);
        Add<EnemySpawnEventTrigger>(hint).SpawnPoint = Find<EnemySpawnPoint>();
        Add<ObjectReachableEventTrigger>(hint).InteractableObject = mill;
        Add<EnoughResourcesForStateEventTrigger>(hint).TargetObject = mill;
        Add<TutorialTargetClickedEventTrigger>(hint);
        var moving = Add<CharacterStateEventTrigger>(hint);
        (moving.StateMachine, moving.StateClassName) = (worker.StateMachine, "game.MovingToWorkState");
        Add<BuildingWorkEventTrigger>(hint).BuildingWorkerController = building;
        var inside = Add<CharacterStateDynamicEventTrigger>(hint);
        (inside.Type, inside.StateClassName, inside.CheckTimeout) = (E_PEOPLE_TYPE.E_WORKER, "game.BuildingWorkingState", .1f);
        Add<TimeoutEventTrigger>(hint).Timeout = 2f;
        Add<BuildingWorkFinishedEventTrigger>(hint).BuildingWorkerController = building;
        var racing = Add<ObjectRacingDynamicEventTrigger>(hint);
        (racing.TargetObjects, racing.StateName) = (new List<InteractableObject> { mill }, "grind");
        GameObject racingObjectWhenFired = null;
        // Keeps the dynamic object as it was at the moment the trigger fired.
        racing.OnTriggerActivated.AddListener(() => racingObjectWhenFired = racing.GetDynamicObject());
        var manual = Add<ManualEventTrigger>(hint);
        Add<HintShownEventTrigger>(hint).TargetHint = hint;
        var chain = Add<DynamicHintChainEventTrigger>(hint);
        chain.TargetHint = hint;
        hint.InitListners();
        var triggers = hint.GetComponents<GameEventTrigger>();
        // Passes only when exactly the first count triggers, in component order, have fired, so a
        // later trigger firing early fails it too.
        void Fired(int count) => Assert.Equal(triggers.Take(count), triggers.Where(t => t.CheckIfTriggered()));

        Engine.Step();
        // Index 0, the spawn trigger, has fired after the first step.
        Fired(1);
        danger.DangerWeight = 0;
        level.AddResources(new ResourceList { [gold] = 1 });
        // Clearing the danger and reaching 2 gold fire the reachable and enough-resources
        // triggers, indices 1 and 2.
        Fired(3);
        Engine.Run(1.2f);
        Click(mill);
        // The click fires the target-clicked and the MovingToWorkState triggers, indices 3 and 4.
        Fired(5);
        // Index 8 is the building-work-finished trigger; by then the building-work, worker-inside,
        // 2 s timeout and racing triggers have fired too.
        Until(() => triggers[8].CheckIfTriggered());
        Fired(10);
        // The worker inside the building and the mill are the dynamic objects, the mill also at
        // the moment the racing trigger fired.
        Assert.Same(worker.gameObject, inside.GetDynamicObject());
        Assert.Same(go, racing.GetDynamicObject());
        Assert.Same(go, racingObjectWhenFired);
        manual.ActivateTrigger();
        hint.Hide();
        // After the manual fire and the hide, all 13 have fired, and the chain's dynamic object is
        // the spawned enemy.
        Fired(13);
        Assert.Same(Find<CEnemy>().gameObject, chain.GetDynamicObject());
    }

    [Fact]
    public void Tutorial_TurnedOff_HidesItsHint_AndStaysOffInTheNextLevel()
    {
        string dataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Level1(dataPath);
        var root = Tutorial();
        var hint = Hint(root);
        var control = root.AddComponent<CTutorialControl>();
        root.SetActive(true);
        Engine.Run(.5f);
        Assert.True(hint.gameObject.activeSelf);
        // Turning the tutorial off hides the shown hint at once.
        control.OffTutorial();
        Assert.False(hint.gameObject.activeSelf);

        // Rebuilt on the same data folder, the tutorial finds itself off: its root deactivates and
        // the hint is never shown.
        Level1(dataPath);
        root = Tutorial();
        hint = Hint(root);
        root.AddComponent<CTutorialControl>();
        root.SetActive(true);
        Engine.Run(.5f);
        Assert.False(root.activeSelf);
        Assert.False(hint.IsShown);
    }
}
