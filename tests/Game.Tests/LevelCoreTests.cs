/*
 * Checks the level's core services on small hand-built roads: CWaypoints path finding, danger
 * lookup and point choice; CUnitController handing a job to a worker; and CLevelController paying
 * prices. Each test starts from Engine.Reset with a fresh data folder. BuildLevel links the given
 * points in order and puts the level door at the first of them, so any other links are added or
 * cleared by hand afterwards.
 */
using System.Collections.Generic;
using System.IO;
using Example;
using game;
using Interactable;
using UnityEngine;
using Xunit;

public class LevelCoreTests
{
    // A fresh world: the road (points linked in order) and the level with its door at point 0.
    private static CWaypoints BuildLevel(params Vector2[] points)
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        var road = LevelScene.Road(points);
        LevelScene.Level(points[0], points[0]);
        return road;
    }

    // 0-1-2-3 is short with three legs, 0-4-3 long with two; 5 is linked to nothing.
    private static CWaypoints BuildRoads()
    {
        // Leg lengths: 0-1 and 2-3 are about 1.41 each and 1-2 is 1, about 3.83 in all; 0-4 and
        // 4-3 are about 6.18 each, about 12.37 in all.
        var road = BuildLevel(new Vector2(0, 0), new Vector2(1, 1), new Vector2(2, 1), new Vector2(3, 0),
            new Vector2(1.5f, -6), new Vector2(9, 9));
        road.Points[4].Links.Clear();
        road.Points[0].Links.Add(4);
        return road;
    }

    // An interactable standing on the road, made dangerous.
    private static void PlaceDanger(Vector3 position) => LevelScene.Field(position).DangerWeight = 1;

    private static Worker BuildWorker(Vector3 position) => LevelScene.Worker<Worker>(position, E_PEOPLE_TYPE.E_WORKER);

    private static InteractableObject BuildField(Vector3 position) => LevelScene.Field(position, LevelScene.Work("collect", 3f));

    [Fact]
    public void GetPath_TakesTheShortestWayByDistance_AndIsEmptyWithoutAWay()
    {
        var road = BuildRoads();
        var p = road.Points;

        // The shortest way is chosen by distance, not by leg count: about 3.83 beats about 12.37
        // even though it has one more leg.
        Assert.Equal(new[] { p[0], p[1], p[2], p[3] }, road.GetPath(p[0], p[3]));
        // A start position off the road is taken from its nearest point, here point 0, which heads
        // the path.
        Assert.Equal(new[] { p[0], p[1], p[2], p[3] }, road.GetPath(new Vector3(0.2f, -0.1f, 0), p[3]));
        // When there is no way, the path is empty rather than null.
        Assert.Empty(road.GetPath(p[0], p[5]));
    }

    [Fact]
    public void GetRoadDangerousPoint_FindsDangerOnTheWay_AndNullOnAClearWay()
    {
        var road = BuildRoads();
        var p = road.Points;
        PlaceDanger(p[1].Position);

        // The shortest way from 0 to 3 passes the danger on point 1, so that point is returned.
        Assert.Same(p[1], road.GetRoadDangerousPoint(p[0], p[3]));
        // Neither way starting or ending at point 4 uses point 1, so neither finds danger.
        Assert.Null(road.GetRoadDangerousPoint(p[4], p[3]));
        Assert.Null(road.GetRoadDangerousPoint(p[0], p[4]));
    }

    [Fact]
    public void NearPoint_AndRandomFreePoint_AvoidDanger()
    {
        var road = BuildLevel(new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0), new Vector2(3, 0), new Vector2(5, 5));
        var p = road.Points;
        p[3].Links.Clear();
        // Point 2 at (2, 0) is the nearest to this position.
        Assert.Same(p[2], road.GetNearPoint(new Vector3(2.4f, 0.3f, 7f)));

        PlaceDanger(p[2].Position);
        // Twenty draws, so a lucky random pick cannot pass: with point 2 dangerous, every draw
        // from point 0 must return point 1.
        for (int i = 0; i < 20; i++)
        {
            Assert.Same(p[1], road.GetRandomFreePoint(p[0]));
        }

        PlaceDanger(p[1].Position);
        // Once point 1 is dangerous as well, no point qualifies and null comes back.
        Assert.Null(road.GetRandomFreePoint(p[0]));
    }

    [Fact]
    public void AddWorkerTarget_GoesToTheNearestFreeWorker()
    {
        BuildLevel(new Vector2(0, 0), new Vector2(4, 0), new Vector2(8, 0), new Vector2(12, 0));
        var far = BuildWorker(new Vector3(0, 0, 0));
        var near = BuildWorker(new Vector3(8, 0, 0));
        var field = BuildField(new Vector3(12, 0.5f, 0));
        // Two seconds let both workers settle, so IsFree holds for both.
        Engine.Run(2f);
        Assert.True(far.IsFree() && near.IsFree());

        // The worker at x = 8 is 4 from the field at x = 12 and the one at x = 0 is 12 away, so
        // the nearer one takes the job and starts moving.
        CUnitController.Instance.AddWorkerTarget(field);

        Assert.Same(field, near.CurrentTarget);
        Assert.Null(far.CurrentTarget);
        Assert.IsType<MovingToWorkState>(near.StateMachine.CurrentState);
    }

    [Fact]
    public void AddWorkerTarget_WaitsUntilAWorkerRegisters()
    {
        BuildLevel(new Vector2(0, 0), new Vector2(4, 0));
        var field = BuildField(new Vector3(4, 0.5f, 0));
        Engine.Step();

        CUnitController.Instance.AddWorkerTarget(field);
        Engine.Run(1f);
        var worker = BuildWorker(new Vector3(0, 0, 0));
        // The order is kept: a worker registered a second later does not take it at once, but does
        // within the next 2 s.
        Assert.Null(worker.CurrentTarget);
        Engine.Run(2f);

        Assert.Same(field, worker.CurrentTarget);
    }

    [Fact]
    public void PayPrice_IsAllOrNothing_AndRaisesTheChange()
    {
        BuildLevel(Vector2.zero);
        var level = CLevelController.Instance;
        Sprite gold = LevelScene.Sprite("gold"), wood = LevelScene.Sprite("wood");
        level.AddResources(new ResourceList { [gold] = 5, [wood] = 1 });
        int changes = 0;
        level.OnResourceCountChange.AddListener(() => changes++);

        // Wood is short (1 of 2), so nothing is paid, not even the gold there is enough of, and no
        // change event is raised.
        Assert.False(level.PayPrice(new ResourceList { [gold] = 3, [wood] = 2 }));
        Assert.Equal(5, level.Resources[gold]);
        Assert.Equal(1, level.Resources[wood]);
        Assert.Equal(0, changes);

        // A price that fits is paid in full and raises a single change event for both resources.
        Assert.True(level.PayPrice(new ResourceList { [gold] = 3, [wood] = 1 }));
        Assert.Equal(2, level.Resources[gold]);
        Assert.Equal(0, level.Resources.GetValueOrDefault(wood));
        Assert.Equal(1, changes);
    }
}
