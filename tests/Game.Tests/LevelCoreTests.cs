using System.Collections.Generic;
using System.IO;
using System.Linq;
using game;
using Interactable;
using UnityEngine;
using Xunit;

public class LevelCoreTests
{
    // Builds a level: GameController, the road (x, y, links), the level controller and the unit
    // controller whose door is at point 0.
    private static CWaypoints BuildLevel(params (float x, float y, int[] links)[] points)
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        new GameObject("GameController").AddComponent<GameController>();
        var road = new GameObject("Road").AddComponent<CWaypoints>();
        foreach (var (x, y, links) in points)
        {
            road.Points.Add(new Point { Position = new Vector3(x, y, 0), Property = "", Links = links.ToList() });
        }

        new GameObject("Level").AddComponent<CLevelController>();
        var units = new GameObject("Units").AddComponent<CUnitController>();
        units.Door = new GameObject("Door").transform;
        units.Door.position = road.Points[0].Position;
        return road;
    }

    // 0-1-2-3 is short with three legs, 0-4-3 long with two; 5 is linked to nothing.
    private static CWaypoints BuildRoads() => BuildLevel((0, 0, new[] { 4, 1 }), (1, 1, new[] { 2 }), (2, 1, new[] { 3 }),
        (3, 0, new int[0]), (1.5f, -6, new[] { 3 }), (9, 9, new int[0]));

    // An interactable standing on the road, made dangerous.
    private static void PlaceDanger(Vector3 position)
    {
        var go = new GameObject("danger");
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<SphereCollider>();
        go.AddComponent<MouseEvents>();
        var io = go.AddComponent<InteractableObject>();
        io.DangerWeight = 1;
        go.SetActive(true);
    }

    private static Worker BuildWorker(Vector3 position)
    {
        var go = new GameObject("worker");
        go.transform.position = position;
        go.AddComponent<SphereCollider>().radius = 0.3f;
        var image = new GameObject("image");
        image.transform.SetParent(go.transform);
        image.AddComponent<Animator>().AddState("idle");
        image.AddComponent<AnimationHelper>();
        var worker = go.AddComponent<Worker>();
        worker.WorkerType = E_PEOPLE_TYPE.E_WORKER;
        worker.Config.VisibleAtHomePoint = true;
        return worker;
    }

    private static InteractableObject BuildField(Vector3 position)
    {
        var go = new GameObject("field");
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<SphereCollider>();
        go.AddComponent<MouseEvents>();
        var io = go.AddComponent<InteractableObject>();
        io.States.Add(new StateInfo { StateName = "collect", WorkerType = E_PEOPLE_TYPE.E_WORKER, WorkTime = 3f });
        go.SetActive(true);
        return io;
    }

    private static Sprite NewSprite(string name)
    {
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    [Fact]
    public void GetPath_TakesTheShortestWayByDistance_AndIsEmptyWithoutAWay()
    {
        var road = BuildRoads();
        var p = road.Points;

        Assert.Equal(new[] { p[0], p[1], p[2], p[3] }, road.GetPath(p[0], p[3]));
        Assert.Equal(new[] { p[0], p[1], p[2], p[3] }, road.GetPath(new Vector3(0.2f, -0.1f, 0), p[3]));
        Assert.Empty(road.GetPath(p[0], p[5]));
    }

    [Fact]
    public void GetRoadDangerousPoint_FindsDangerOnTheWay_AndNullOnAClearWay()
    {
        var road = BuildRoads();
        var p = road.Points;
        PlaceDanger(p[1].Position);

        Assert.Same(p[1], road.GetRoadDangerousPoint(p[0], p[3]));
        Assert.Null(road.GetRoadDangerousPoint(p[4], p[3]));
        Assert.Null(road.GetRoadDangerousPoint(p[0], p[4]));
    }

    [Fact]
    public void NearPoint_AndRandomFreePoint_AvoidDanger()
    {
        var road = BuildLevel((0, 0, new[] { 1 }), (1, 0, new[] { 2 }), (2, 0, new[] { 3 }), (3, 0, new int[0]), (5, 5, new int[0]));
        var p = road.Points;
        Assert.Same(p[2], road.GetNearPoint(new Vector3(2.4f, 0.3f, 7f)));

        PlaceDanger(p[2].Position);
        for (int i = 0; i < 20; i++)
        {
            Assert.Same(p[1], road.GetRandomFreePoint(p[0]));
        }

        PlaceDanger(p[1].Position);
        Assert.Null(road.GetRandomFreePoint(p[0]));
    }

    [Fact]
    public void AddWorkerTarget_GoesToTheNearestFreeWorker()
    {
        BuildLevel((0, 0, new[] { 1 }), (4, 0, new[] { 2 }), (8, 0, new[] { 3 }), (12, 0, new int[0]));
        var far = BuildWorker(new Vector3(0, 0, 0));
        var near = BuildWorker(new Vector3(8, 0, 0));
        var field = BuildField(new Vector3(12, 0.5f, 0));
        Engine.Run(2f);
        Assert.True(far.IsFree() && near.IsFree());

        CUnitController.Instance.AddWorkerTarget(field);

        Assert.Same(field, near.CurrentTarget);
        Assert.Null(far.CurrentTarget);
        Assert.IsType<MovingToWorkState>(near.StateMachine.CurrentState);
    }

    [Fact]
    public void AddWorkerTarget_WaitsUntilAWorkerRegisters()
    {
        BuildLevel((0, 0, new[] { 1 }), (4, 0, new int[0]));
        var field = BuildField(new Vector3(4, 0.5f, 0));
        Engine.Step();

        CUnitController.Instance.AddWorkerTarget(field);
        Engine.Run(1f);
        var worker = BuildWorker(new Vector3(0, 0, 0));
        Assert.Null(worker.CurrentTarget);
        Engine.Run(2f);

        Assert.Same(field, worker.CurrentTarget);
    }

    [Fact]
    public void PayPrice_IsAllOrNothing_AndRaisesTheChange()
    {
        BuildLevel((0, 0, new int[0]));
        var level = CLevelController.Instance;
        Sprite gold = NewSprite("gold"), wood = NewSprite("wood");
        level.AddResources(new ResourceList { [gold] = 5, [wood] = 1 });
        int changes = 0;
        level.OnResourceCountChange.AddListener(() => changes++);

        Assert.False(level.PayPrice(new ResourceList { [gold] = 3, [wood] = 2 }));
        Assert.Equal(5, level.Resources[gold]);
        Assert.Equal(1, level.Resources[wood]);
        Assert.Equal(0, changes);

        Assert.True(level.PayPrice(new ResourceList { [gold] = 3, [wood] = 1 }));
        Assert.Equal(2, level.Resources[gold]);
        Assert.Equal(0, level.Resources[wood]);
        Assert.Equal(1, changes);
    }
}
