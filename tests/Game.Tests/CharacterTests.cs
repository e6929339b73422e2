using System.IO;
using game;
using Interactable;
using UnityEngine;
using Xunit;
using CharacterController = game.CharacterController;

public class CharacterTests
{
    // GameController, a straight road of five points two units apart (x = 0..8), the level and
    // the unit controller with its door at point 0, and a camera over the road.
    private static CWaypoints BuildLevel()
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        new GameObject("GameController").AddComponent<GameController>();
        var road = new GameObject("Road").AddComponent<CWaypoints>();
        for (int i = 0; i < 5; i++)
        {
            road.Points.Add(new Point { Position = new Vector3(2 * i, 0, 0), Property = "", Links = { i + 1 } });
        }

        road.Points[4].Links.Clear();
        new GameObject("Level").AddComponent<CLevelController>();
        var units = new GameObject("Units").AddComponent<CUnitController>();
        units.Door = new GameObject("Door").transform;
        var camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        return road;
    }

    // A child "image" with an Animator holding the given states, beside an AnimationHelper.
    private static void AddImage(GameObject go, params string[] states)
    {
        var image = new GameObject("image");
        image.transform.SetParent(go.transform);
        var animator = image.AddComponent<Animator>();
        foreach (var state in states)
        {
            animator.AddState(state);
        }

        image.AddComponent<AnimationHelper>();
    }

    private static T BuildWorker<T>(Vector3 position, E_PEOPLE_TYPE type) where T : AbstractWorker
    {
        var go = new GameObject(type.ToString());
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<SphereCollider>().radius = 0.5f;
        AddImage(go, "idle", "attack");
        var shield = new GameObject("shield");
        shield.transform.SetParent(go.transform);
        shield.SetActive(false);
        var worker = go.AddComponent<T>();
        worker.WorkerType = type;
        worker.Config.VisibleAtHomePoint = true;
        worker.Config.IdleWaitTime = 100f;
        worker.IdleMoveSpeed = 4f;
        go.SetActive(true);
        return worker;
    }

    private static BaseHero BuildHero()
    {
        var hero = BuildWorker<BaseHero>(Vector3.zero, E_PEOPLE_TYPE.E_HERO);
        var weapon = hero.gameObject.AddComponent<FightingWeapon>();
        weapon.Damage = 5f;
        weapon.AttackCooldown = 0.5f;
        return hero;
    }

    // A skeleton prefab with 10 HP that heroes fight, spawned at x = 8 by a spawn point once the
    // level starts.
    private static EnemySpawnPoint BuildSpawnPoint()
    {
        var prefab = Engine.CreatePrefab("skeleton");
        prefab.AddComponent<SphereCollider>().radius = 0.5f;
        AddImage(prefab, "idle", "attack");
        new GameObject("CheckMarker").transform.SetParent(prefab.transform);
        new GameObject("circle").AddComponent<HitCircle>().transform.SetParent(prefab.transform);
        prefab.AddComponent<MouseEvents>();
        var enemy = prefab.AddComponent<CEnemy>();
        enemy.Config.Type = EnemyType.SKELETON;
        enemy.Config.CanBeTargetedBy = E_PEOPLE_TYPE.E_HERO;
        enemy.Config.BaseHp = 10f;
        enemy.Config.SetTargetPrice = new ResourceList();

        var go = new GameObject("spawn");
        go.SetActive(false);
        go.transform.position = new Vector3(8, 0, 0);
        var spawn = go.AddComponent<EnemySpawnPoint>();
        spawn.EnemyPrefab = prefab;
        spawn.MovingGraph = go.AddComponent<Graph>();
        spawn.MovingGraph.Points.Add(new GraphPoint());
        go.SetActive(true);
        return spawn;
    }

    private static BaseState StateOf(Component character) =>
        character.GetComponent<CharacterStateMachine>().CurrentState;

    private static void Click(Vector3 world)
    {
        // The camera sees 2 * 5 units high and 16/9 of that wide, centred on x = 0, y = 0.
        Input.SetMousePosition(new Vector3((world.x / (10f * 16 / 9) + 0.5f) * Screen.width,
            (world.y / 10f + 0.5f) * Screen.height, 0));
        Engine.Step();
        Input.PressMouseButton(0);
        Engine.Step();
    }

    [Fact]
    public void HeroSentAtAnEnemy_FightsItUntilItDies_ThenGoesBackToDefault()
    {
        BuildLevel();
        var hero = BuildHero();
        var spawn = BuildSpawnPoint();
        IEnemy enemy = null;
        spawn.OnEnemySpawned.AddListener(e => enemy = e);
        Engine.Run(1f);
        Assert.IsType<HomeIdleState>(StateOf(hero));
        Assert.NotNull(enemy);

        Click(enemy.CharacterController.transform.position);
        for (int i = 0; i < 600 && !(StateOf(hero) is FightingState); i++)
        {
            Engine.Step();
        }

        Assert.IsType<FightingState>(StateOf(hero));
        Assert.IsType<EnemyFightState>(enemy.StateMachine.CurrentState);
        // Two hits of 5 at a 0.5 s cooldown take the 10 HP: not dead after 0.4 s, dead by 1.2 s.
        Engine.Run(0.4f);
        Assert.IsType<FightingState>(StateOf(hero));
        Engine.Run(0.8f);
        Assert.IsType<EnemyDieState>(enemy.StateMachine.CurrentState);
        Assert.IsType<IdleState>(StateOf(hero));
        Assert.Empty(CUnitController.Instance.ActiveEnemies);

        Engine.Run(3f);
        Assert.False(enemy.CharacterController.gameObject.activeSelf);
    }

    [Fact]
    public void BlockedWorker_WaitsWhileTheRoadHomeIsDangerous_AndGoesHomeOnceItIsClear()
    {
        var road = BuildLevel();
        var go = new GameObject("danger");
        go.SetActive(false);
        go.transform.position = road.Points[2].Position;
        go.AddComponent<SphereCollider>();
        go.AddComponent<MouseEvents>();
        var danger = go.AddComponent<InteractableObject>();
        danger.DangerWeight = 1;
        go.SetActive(true);
        var worker = BuildWorker<Worker>(road.Points[4].Position, E_PEOPLE_TYPE.E_WORKER);
        worker.Config.IdleWaitTime = 0.5f;

        Engine.Run(3f);
        Assert.IsType<BlockedState>(StateOf(worker));
        Assert.Equal(8f, worker.transform.position.x, 3);

        danger.DangerWeight = 0;
        Assert.IsType<IdleState>(StateOf(worker));
        Engine.Run(5f);
        Assert.IsType<HomeIdleState>(StateOf(worker));
        Assert.Equal(0f, worker.transform.position.x, 3);
    }

    [Fact]
    public void Shield_ExtendedByASecondOne_BlocksScaringUntilBothTimesRunOut()
    {
        var road = BuildLevel();
        var worker = BuildWorker<Worker>(road.Points[4].Position, E_PEOPLE_TYPE.E_WORKER);
        CharacterController character = worker.CharacterController;
        var shield = worker.transform.Find("shield").gameObject;
        Engine.Run(1f);
        Assert.IsType<IdleState>(StateOf(worker));
        Assert.True(worker.CanBeScared());

        character.ApplyEffect(new ShieldEffect(character, 2f));
        Engine.Run(1f);
        character.ApplyEffect(new ShieldEffect(character, 2f));
        // Over 4 s after the first one, not 2 s after either.
        Engine.Run(2.5f);
        Assert.True(shield.activeSelf);
        Assert.False(worker.ScareMe());
        Assert.IsType<IdleState>(StateOf(worker));

        Engine.Run(1f);
        Assert.False(shield.activeSelf);
        Assert.True(worker.ScareMe());
        Assert.IsType<ScaredState>(StateOf(worker));
    }
}
