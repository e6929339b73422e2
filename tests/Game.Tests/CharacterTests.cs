using System.IO;
using game;
using UnityEngine;
using Xunit;
using static Example.LevelScene;
using CharacterController = game.CharacterController;

public class CharacterTests
{
    // A straight road of five points two units apart (x = 0..8) and the level with its door at
    // point 0.
    private static CWaypoints BuildLevel()
    {
        // Reset clears what the previous test left in the static world, and the random folder
        // gives each test its own path for saved data.
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        var road = Road(Vector2.zero, new Vector2(2, 0), new Vector2(4, 0), new Vector2(6, 0), new Vector2(8, 0));
        Level(Vector3.zero, Vector3.zero);
        return road;
    }

    // The example's worker, strolling as fast as it runs and idling long.
    private static T BuildWorker<T>(Vector3 position, E_PEOPLE_TYPE type) where T : AbstractWorker
    {
        var worker = Worker<T>(position, type);
        worker.Config.IdleWaitTime = 100f;
        worker.IdleMoveSpeed = 4f;
        return worker;
    }

    private static BaseState StateOf(Component character) =>
        character.GetComponent<CharacterStateMachine>().CurrentState;

    [Fact]
    public void HeroSentAtAnEnemy_FightsItUntilItDies_ThenGoesBackToDefault()
    {
        BuildLevel();
        var hero = Hero(Vector3.zero);
        // The spawn point sits at the road's far end, x = 8, and the prefab's 10 is the HP the
        // fight below counts down.
        var spawn = SpawnPoint(new Vector3(8, 0, 0), EnemyPrefab<CEnemy>("skeleton", EnemyType.SKELETON, 10f).gameObject);
        IEnemy enemy = null;
        spawn.OnEnemySpawned.AddListener(e => enemy = e);
        Engine.Run(2f);
        Assert.IsType<HomeIdleState>(StateOf(hero));
        Assert.NotNull(enemy);

        Click(enemy.CharacterController.gameObject);
        // Steps one frame at a time, at most 600 frames, so the check catches the first frame of
        // the fight rather than waiting a fixed time.
        for (int i = 0; i < 600 && !(StateOf(hero) is FightingState); i++)
        {
            Engine.Step();
        }

        Assert.IsType<FightingState>(StateOf(hero));
        Assert.IsType<EnemyFightState>(enemy.StateMachine.CurrentState);
        // Two hits of 5 at a 0.5 s cooldown take the 10 HP: not dead after 0.4 s, dead by 1.2 s.
        Engine.Run(0.4f);
        Assert.IsType<FightingState>(StateOf(hero));
        // 0.4 s plus 0.8 s is 1.2 s after the fight began, by which both hits have landed.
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
        // Point 2 is x = 4, between the worker at point 4 (x = 8) and the door at point 0, so
        // weight 1 puts danger on the road home.
        var danger = Field(road.Points[2].Position);
        danger.DangerWeight = 1;
        var worker = BuildWorker<Worker>(road.Points[4].Position, E_PEOPLE_TYPE.E_WORKER);
        worker.Config.IdleWaitTime = 0.5f;

        Engine.Run(3f);
        Assert.IsType<BlockedState>(StateOf(worker));
        Assert.Equal(8f, worker.transform.position.x, 3);

        danger.DangerWeight = 0;
        // No frame is stepped after clearing the weight, so the worker leaves the blocked state as
        // soon as the danger changes.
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
        var shield = new GameObject("shield");
        // An inactive child of the worker; its activeSelf shows whether a shield is up.
        shield.transform.SetParent(worker.transform);
        shield.SetActive(false);
        Engine.Run(2f);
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
