/*
 * Checks what each enemy kind does to workers, fields, heroes and buildings. Scene resets the
 * engine and builds a road at x = 0..8 with a spur at (4, 1), gold and wheat resources, and 5
 * gold. Each test then places workers with Out or Home, makes an enemy prefab with Prefab, and
 * lets a spawn point at x = 8 release it after an optional delay. Until steps frames until a
 * condition holds or its time runs out and returns the condition, so tests assert on its result.
 * Record collects every state a character's machine enters, which lets a test check states that
 * are already over.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Example;
using game;
using Interactable;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyKindTests
{
    /// <summary>
    /// Reassigned by each Scene call; static so that helpers and assertions can name both
    /// resources.
    /// </summary>
    private static Sprite _gold, _wheat;

    // A road x = 0..8 (door and base drop point at 0) with a spur to (4, 1) for a field; 5 gold.
    private static CLevelController Scene()
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        var road = LevelScene.Road(Vector2.zero, new Vector2(2, 0), new Vector2(4, 0), new Vector2(6, 0), new Vector2(8, 0));
        // Point index 5, linked to index 2, the road point at (4, 0).
        road.Points.Add(new Point { Position = new Vector2(4, 1), Property = "", Links = { 2 } });
        _gold = LevelScene.Sprite("gold");
        _wheat = LevelScene.Sprite("wheat");
        var level = LevelScene.Level(Vector3.zero, Vector3.zero, _gold, _wheat);
        // The 5 starting gold is what the price checks count down from: 5 - 1 = 4 and 5 - 2 = 3.
        level.Resources[_gold] = 5;
        return level;
    }

    // A worker idling at x, away from home.
    private static Worker Out(float x)
    {
        var worker = LevelScene.Worker<Worker>(new Vector3(x, 0, 0), E_PEOPLE_TYPE.E_WORKER);
        // A 100 s idle wait keeps the worker from wandering during the test.
        worker.Config.IdleWaitTime = 100f;
        return worker;
    }

    /// <summary>
    /// Placed at the origin, where the door and base drop point are.
    /// </summary>
    private static Worker Home() => LevelScene.Worker<Worker>(Vector3.zero, E_PEOPLE_TYPE.E_WORKER);

    // An enemy prefab with a vision or threat zone child of that radius.
    private static T Prefab<T>(EnemyType type = EnemyType.SKELETON, float vision = 0, float threat = 0) where T : CEnemy
    {
        var enemy = LevelScene.EnemyPrefab<T>(typeof(T).Name, type, 10f);
        // A radius of 0 leaves the zone null instead of making a zero-sized collider.
        enemy.Config.VisionZoneCollider = vision > 0 ? Zone(enemy, vision) : null;
        enemy.Config.ThreatZoneCollider = threat > 0 ? Zone(enemy, threat) : null;
        return enemy;
    }

    private static SphereCollider Zone(Component parent, float radius)
    {
        var zone = new GameObject("zone").AddComponent<SphereCollider>();
        // worldPositionStays is false, so the zone sits at the enemy's local origin.
        zone.transform.SetParent(parent.transform, false);
        zone.radius = radius;
        return zone;
    }

    // A spawn point at x = 8 for the prefab (patrolling the given points), after the delay.
    private static void Spawn(CEnemy prefab, float delay = 0, params Vector3[] patrol) =>
        LevelScene.SpawnPoint(new Vector3(8, 0, 0), prefab.gameObject, patrol).StartDelay = delay;

    // A field at (4, 1.2) reached from x = 4.
    private static InteractableObject Field(params StateInfo[] states) => LevelScene.Field(new Vector3(4, 1.2f, 0), states);

    // Steps until the condition holds or the time runs out; true when it holds.
    private static bool Until(Func<bool> condition, float seconds)
    {
        // Each step counts as 1/60 s, so 4 s allows at most 240 steps. The condition is checked
        // once more after the loop for the return value.
        for (float t = 0; t < seconds && !condition(); t += 1f / 60)
        {
            Engine.Step();
        }

        return condition();
    }

    private static BaseState StateOf(Component character) => character.GetComponent<CharacterStateMachine>().CurrentState;

    // Every state the character enters from now on.
    private static List<Type> Record(Component character)
    {
        var seen = new List<Type>();
        var machine = character.GetComponent<CharacterStateMachine>();
        // The listener reads CurrentState when the change fires, so types are kept in order of
        // entry, repeats included.
        machine.OnStateChanged.AddListener(() => seen.Add(machine.CurrentState.GetType()));
        return seen;
    }

    private static void ClickAt(Vector3 position)
    {
        // A bare object at the exact point, so the click lands there and not on some other
        // object's centre; one step follows to process it.
        var target = new GameObject("mouse");
        target.transform.position = position;
        LevelScene.Click(target);
        Engine.Step();
    }

    [Fact]
    public void Job15_EnemyKinds_ScorpionStunsAWorker_AClickOnTheStunSendsAnotherToFreeIt()
    {
        Scene();
        // The worker to be stunned stands out at x = 6, while the rescuer waits at home.
        var stunned = Out(6);
        var rescuer = Home();
        Spawn(Prefab<Scorpion>(threat: 2.2f));
        Assert.True(Until(() => StateOf(stunned) is StunnedState, 4));
        // One more step for the stun interactable to appear under the worker.
        Engine.Step();
        var stun = stunned.GetComponentInChildren<InteractableObject>();
        Assert.Equal("free stun", stun.CurrentStateData.StateName);

        // Beside the worker's own collider, out of the scorpion's zone.
        ClickAt(new Vector3(5.55f, 0, 0));
        // The click sends the rescuer to work. Within 5 s the stunned worker is idle and the stun
        // object is destroyed, compared through Unity's null.
        Assert.IsType<MovingToWorkState>(StateOf(rescuer));
        Assert.True(Until(() => !(StateOf(stunned) is StunnedState), 5));
        Assert.IsType<IdleState>(StateOf(stunned));
        Assert.True(stun == null);
    }

    [Fact]
    public void Boar_BlocksTheCollectFieldItReaches_AndSendsItsWorkerOff()
    {
        Scene();
        var worker = Home();
        // A 30 s collect state, long enough that only the boar can end it.
        var field = Field(LevelScene.Work("collect", 30f), LevelScene.Work("blocked", 1f));
        Spawn(Prefab<Boar>(EnemyType.BOAR), 3);
        // The boar arrives after 3 s. The 1.1 s wait lets the home worker settle before the click.
        Engine.Run(1.1f);
        LevelScene.Click(field.gameObject);
        Assert.True(Until(() => StateOf(worker) is WorkingState, 2));

        // The boar switches the field to "blocked", and its worker goes idle.
        Assert.True(Until(() => field.CurrentStateData.StateName == "blocked", 4));
        Assert.IsType<IdleState>(StateOf(worker));
    }

    [Fact]
    public void Wolf_HuntsTheWorkingWorkerNotTheIdleOne_ThenSummonsItsPack()
    {
        Scene();
        // Registered first, but farther from the field than the one sent to work it.
        var idle = Record(Out(8));
        var worker = Out(2);
        var seen = Record(worker);
        var field = Field(LevelScene.Work("collect", 30f));
        var wolf = Prefab<Wolf>(EnemyType.WOLF, vision: 7);
        // Two plain CEnemy summons, so three enemies exist together with the wolf.
        wolf.SummonPrefab = Prefab<CEnemy>().gameObject;
        wolf.SummonCount = 2;
        Spawn(wolf, 3);
        Engine.Run(1.1f);
        LevelScene.Click(field.gameObject);
        Assert.True(Until(() => StateOf(worker) is WorkingState, 2));

        Assert.True(Until(() => Object.FindObjectsOfType<CEnemy>().Length == 3, 10));
        // Only the worker sent to work is scared; the idle worker at x = 8 never is.
        Assert.Contains(typeof(ScaredState), seen);
        Assert.DoesNotContain(typeof(ScaredState), idle);
        // Each summon is flagged IsSummoned, and the wolf is not.
        Assert.All(Object.FindObjectsOfType<CEnemy>(), e => Assert.Equal(!(e is Wolf), e.IsSummoned));
    }

    [Fact]
    public void Goblin_KicksAWorkerIntoItsBase_WhichFreesItForItsPrice()
    {
        var level = Scene();
        var kicked = Out(6);
        Home();
        var free = LevelScene.Work("free", 1f);
        // Freeing costs 2 gold, so the 5 starting gold becomes 3.
        free.Price.Resources[_gold] = 2;
        free.NextState = "free";
        var cave = LevelScene.Field(new Vector3(0, 1.2f, 0), free);
        // The cave field at (0, 1.2) gets the GoblinBase and an icon object.
        var goblinBase = cave.gameObject.AddComponent<GoblinBase>();
        goblinBase.WorkerIcon = new GameObject("icon");
        Spawn(Prefab<Goblin>(vision: 2.5f));

        // The kicked worker is hidden, captured and moved to the cave.
        Assert.True(Until(() => !kicked.CharacterController.IsVisible, 5));
        Assert.IsType<CapturedByGoblinState>(StateOf(kicked));
        Assert.Equal(new Vector2(0, 1.2f), (Vector2)kicked.transform.position);
        // Beside the hidden worker's collider.
        ClickAt(new Vector3(.45f, 1.2f, 0));
        Assert.Equal(3, level.Resources[_gold]);
        Assert.True(Until(() => StateOf(kicked) is HomeIdleState, 5));
        // After being freed, the worker goes home and is back in the worker roster.
        Assert.Contains<IWorker>(kicked, CUnitController.Instance.GetWorkers());
    }

    [Fact]
    public void GoblinThief_WorksOffItsTargetsState_TheLevelGetsNoReward()
    {
        var level = Scene();
        var collect = LevelScene.Work("collect", 1f);
        // A reward of three wheat that the level must never receive, since the thief does the
        // work.
        collect.Reward[_wheat] = 3;
        var field = Field(collect, LevelScene.Work("sow", 1f));
        var thief = Prefab<GoblinThief>();
        thief.Targets = new List<InteractableObject> { field };
        Spawn(thief);

        // The field is unclickable while the thief works it. It moves on to "sow", and once the
        // thief waits the field is clickable again.
        Assert.True(Until(() => field.MouseEvents.IsInteractionDisabled, 4));
        Assert.True(Until(() => field.CurrentStateData.StateName == "sow", 3));
        Assert.False(level.Resources.ContainsKey(_wheat));
        var live = Object.FindObjectOfType<GoblinThief>();
        Assert.True(Until(() => live.StateMachine.CurrentState is GoblinThiefWaitState, 3));
        Assert.False(field.MouseEvents.IsInteractionDisabled);
    }

    [Fact]
    public void GoblinThief_LeavesItsTargetClickable_OnceTheTimeStateItLedToEnds()
    {
        var level = Scene();
        var collect = LevelScene.Work("collect", 1f);
        // collect costs 1 gold, so a count of 4 after the click shows the click was accepted.
        collect.Price.Resources[_gold] = 1;
        // grow is a 1 s time state that leads back to collect.
        var field = Field(collect, new StateInfo { StateName = "grow", WorkerType = E_PEOPLE_TYPE.E_TIME, WorkTime = 1f, NextState = "collect" });
        var thief = Prefab<GoblinThief>();
        thief.Targets = new List<InteractableObject> { field };
        // A 3 s cooldown between the thief's cycles.
        thief.CycleCooldown = 3f;
        Spawn(thief);

        Assert.True(Until(() => field.CurrentStateData.StateName == "grow", 8));
        Assert.True(Until(() => field.CurrentStateData.StateName == "collect", 2));
        LevelScene.Click(field.gameObject);
        Engine.Step();
        Assert.Equal(4, level.Resources[_gold]);
    }

    [Fact]
    public void Mummy_TakesOverABuilding_BagsGoToTheBase_UntilItsTimerEnds()
    {
        Scene();
        var house = new GameObject("house");
        // The building at (4, 1) sits under the house with a drop point that accepts wheat.
        var building = new GameObject("building").AddComponent<YankeeBuilding>();
        building.transform.SetParent(house.transform);
        building.transform.position = new Vector3(4, 1, 0);
        building.ResourcesDropPoint = building.gameObject.AddComponent<ResourcesDropPoint>();
        building.ResourcesDropPoint.AcceptedResources.Add(_wheat);
        // A 2 s time state that starts only manually, on an inactive "mummy_interface" object
        // under the same house.
        var face = Field(new StateInfo { StateName = "haunted", WorkerType = E_PEOPLE_TYPE.E_TIME, WorkTime = 2f, ManualStart = true });
        face.name = "mummy_interface";
        face.transform.SetParent(house.transform);
        face.gameObject.SetActive(false);
        Spawn(Prefab<Mummy>(EnemyType.MUMMY));
        var bag = new ResourceList { [_wheat] = 1 };
        var units = CUnitController.Instance;
        // Before the mummy arrives, a wheat bag goes to the building's own drop point.
        Assert.Same(building.ResourcesDropPoint, units.GetResourceDropPoint(bag));

        Assert.True(Until(() => building.IsBlocked, 5));
        // While the building is blocked, bags go to the base drop point, the interface is shown
        // and the mummy is hidden.
        Assert.Same(units.BaseResourceDropPoint, units.GetResourceDropPoint(bag));
        Assert.True(face.gameObject.activeSelf);
        var mummy = Object.FindObjectOfType<Mummy>();
        Assert.False(mummy.CharacterController.IsVisible);
        // Still blocked at 1.5 s. Within the next second the mummy dies, the building is unblocked
        // and the interface is hidden again.
        Engine.Run(1.5f);
        Assert.True(building.IsBlocked);
        Assert.True(Until(() => mummy.StateMachine.CurrentState is EnemyDieState, 1));
        Assert.False(building.IsBlocked);
        Assert.False(face.gameObject.activeSelf);
    }

    [Fact]
    public void Shroom_WalksItsPathOnce_ThenItsCloudScaresNearbyWorkers()
    {
        Scene();
        var worker = Out(2);
        var shroom = Prefab<Shroom>();
        // The cloud is a child with a 2.5 radius zone and a PoisonCloudSpell, inactive at first.
        var cloud = Zone(shroom, 2.5f).gameObject;
        cloud.AddComponent<PoisonCloudSpell>();
        cloud.SetActive(false);
        Spawn(shroom, 0, new Vector3(-2, 0, 0), new Vector3(-4, 0, 0));
        var seen = Record(worker);
        Engine.Run(1.5f);
        var live = Object.FindObjectOfType<Shroom>();
        // includeInactive is true because the cloud's object is still inactive here.
        Assert.False(live.GetComponentInChildren<PoisonCloudSpell>(true).gameObject.activeSelf);

        // Once the shroom has stopped at x = 4, its cloud is active and has scared the worker.
        Assert.True(Until(() => seen.Contains(typeof(ScaredState)), 2));
        Assert.Equal(4f, live.transform.position.x, 3);
        Assert.True(live.GetComponentInChildren<PoisonCloudSpell>(true).gameObject.activeSelf);
    }

    [Fact]
    public void Spirit_TurnsASeenWorkerIntoItsKindOfStone()
    {
        Scene();
        var worker = Out(6);
        var spirit = Prefab<Spirit>(EnemyType.SPIRIT, vision: 2.5f);
        // With FROZEN, the free interactable left on the worker is in state "free frozen".
        spirit.AbilityPrefabType = WorkerStonedState.StonedPrefabType.FROZEN;
        Spawn(spirit);

        Assert.True(Until(() => StateOf(worker) is WorkerStonedState, 4));
        Engine.Step();
        Assert.Equal("free frozen", worker.GetComponentInChildren<InteractableObject>().CurrentStateData.StateName);
        Assert.False(worker.CharacterController.Animator.enabled);
    }

    [Fact]
    public void FireSpirit_RelightsAFlameThatWasPutOut()
    {
        Scene();
        Home();
        var flame = Field(LevelScene.Work("put out", 1f));
        flame.tag = "Flame";
        // When "put out" finishes, the flame's object is deactivated.
        flame.DeactivateOnFinish = true;
        var spirit = Prefab<FireSpirit>(EnemyType.FIRE_SPIRIT);
        // The private target tag is set by reflection to match the flame's tag.
        typeof(FireSpirit).GetField("_targetTag", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(spirit, "Flame");
        Spawn(spirit, 4);
        Engine.Run(1.1f);
        LevelScene.Click(flame.gameObject);

        // A worker puts the flame out; within 5 s the spirit has made it active again in "put
        // out".
        Assert.True(Until(() => !flame.gameObject.activeSelf, 4));
        Assert.True(Until(() => flame.gameObject.activeSelf, 5));
        Assert.Equal("put out", flame.CurrentStateData.StateName);
    }

    [Fact]
    public void Succubus_CharmsASeenWorker_OutOfTheWorkerPool_UntilSheGoesHome()
    {
        Scene();
        var worker = Out(6);
        var succubus = Prefab<Succubus>(EnemyType.SUCCUBUS, vision: 2.5f);
        // A 1 s charm cast; while charmed, the worker is out of the roster.
        succubus.CharmCastingTime = 1f;
        Spawn(succubus);

        Assert.True(Until(() => StateOf(worker) is WorkerCharmedState, 4));
        Assert.DoesNotContain<IWorker>(worker, CUnitController.Instance.GetWorkers());
        var live = Object.FindObjectOfType<Succubus>();
        // When the succubus dies, the worker wakes and rejoins the worker roster.
        Assert.True(Until(() => live.StateMachine.CurrentState is EnemyDieState, 5));
        Assert.IsType<AwakeAnimationState>(StateOf(worker));
        Assert.Contains<IWorker>(worker, CUnitController.Instance.GetWorkers());
    }

    [Fact]
    public void LivingScroll_TakesAHeroOnlyWhileItsSpecialResourceIsHeld_WithoutSpendingIt()
    {
        var level = Scene();
        var hero = LevelScene.Hero(Vector3.zero);
        var scroll = Prefab<LivingScroll>(EnemyType.EVIL_SCROLL, threat: .5f);
        var seal = scroll.SpecialRequirementsSprite = LevelScene.Sprite("seal");
        // Setting the scroll as a hero's target costs 1 gold.
        scroll.Config.SetTargetPrice[_gold] = 1;
        Spawn(scroll);
        Engine.Run(1.2f);
        var live = Object.FindObjectOfType<LivingScroll>().gameObject;
        // Without the seal, the click leaves the hero idle at home.
        LevelScene.Click(live);
        Engine.Step();
        Assert.IsType<HomeIdleState>(StateOf(hero));

        // With one seal held, the hero follows the scroll, 1 gold is spent (5 to 4) and the seal
        // count stays at 1.
        level.Resources[seal] = 1;
        LevelScene.Click(live);
        Engine.Step();
        Assert.IsType<FollowEnemyState>(StateOf(hero));
        Assert.Equal(4, level.Resources[_gold]);
        Assert.Equal(1, level.Resources[seal]);
    }

    [Fact]
    public void LivingScroll_RefusesAHero_OnceItsSealIsSpentOnAField()
    {
        var level = Scene();
        var hero = LevelScene.Hero(Vector3.zero);
        var scroll = Prefab<LivingScroll>(EnemyType.EVIL_SCROLL, threat: .5f);
        var seal = scroll.SpecialRequirementsSprite = LevelScene.Sprite("seal");
        level.Resources[seal] = 1;
        var mend = LevelScene.Work("mend", 1f);
        // mend costs the seal, so working the field spends it before the scroll is clicked.
        mend.Price.Resources[seal] = 1;
        var field = Field(mend);
        Spawn(scroll);
        Engine.Run(1.2f);
        LevelScene.Click(field.gameObject);
        Engine.Step();

        LevelScene.Click(Object.FindObjectOfType<LivingScroll>().gameObject);
        Engine.Step();
        Assert.IsType<HomeIdleState>(StateOf(hero));
    }

    [Fact]
    public void LivingScroll_BubbleWithoutASeal_NamesTheSealAndTheHeroNeeded()
    {
        var level = Scene();
        var scroll = Prefab<LivingScroll>(EnemyType.EVIL_SCROLL, threat: .5f);
        scroll.SpecialRequirementsSprite = LevelScene.Sprite("seal");
        scroll.Config.SetTargetPrice[_gold] = 1;
        Spawn(scroll);
        Engine.Run(1.2f);

        // Pointing with button 2 shows the price bubble, whose text joins the gold cost, the seal
        // and the hero type.
        LevelScene.Click(Object.FindObjectOfType<LivingScroll>().gameObject, 2);
        Engine.Step();
        Assert.Equal("-1 gold seal E_HERO", level.Bubble.PriceText.text);
    }
}
