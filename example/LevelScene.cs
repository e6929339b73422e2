using System.Collections;
using System.Linq;
using game;
using Interactable;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The level's building blocks, as the editor's scene would hold them, and the small level "Level1".
    /// </summary>
    public static class LevelScene
    {
        /// <summary>
        /// Blank resource art.
        /// </summary>
        public static Sprite Sprite(string name)
        {
            var sprite = UnityEngine.Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(.5f, .5f), 100);
            sprite.name = name;
            return sprite;
        }

        /// <summary>
        /// A road of points linked in order (each to the next); more links go into Points[i].Links.
        /// </summary>
        public static CWaypoints Road(params Vector2[] points)
        {
            var road = new GameObject("Road").AddComponent<CWaypoints>();
            for (int i = 0; i < points.Length; i++)
            {
                var point = new Point { Position = points[i], Property = "" };
                if (i + 1 < points.Length)
                {
                    point.Links.Add(i + 1);
                }

                road.Points.Add(point);
            }

            return road;
        }

        /// <summary>
        /// GameController if none, the level (a cell per resource, the bubble, the check mark and the effect
        /// prefabs), the unit controller with its door and base drop point (accepting the resources) and the
        /// main camera over the origin. Build the road first; set the counts and goal on the result.
        /// </summary>
        public static CLevelController Level(Vector3 door, Vector3 dropPoint, params Sprite[] resources)
        {
            if (GameController.Instance == null)
            {
                new GameObject("GameController").AddComponent<GameController>();
            }

            var level = new GameObject("Level").AddComponent<CLevelController>();
            foreach (var resource in resources)
            {
                var cell = new GameObject("cell " + resource.name);
                cell.AddComponent<Image>().sprite = resource;
                Child(cell, "count").AddComponent<Text>();
                level.ResourceCells.Add(cell);
            }

            level.Bubble = new GameObject("Bubble").AddComponent<CBubble>();
            level.Bubble.Text = Child(level.Bubble.gameObject, "text").AddComponent<Text>();
            level.Bubble.PriceText = Child(level.Bubble.gameObject, "price").AddComponent<Text>();
            level.Bubble.gameObject.SetActive(false);
            level.DefaultCheckMark = Engine.CreatePrefab("check");
            level.StunInteractablePrefab = Effect("stun");
            level.StonedInteractablePrefab = Effect("stoned");
            level.FrozenInteractablePrefab = Effect("frozen");
            level.SandInteractablePrefab = Effect("sand");

            var units = new GameObject("Units").AddComponent<CUnitController>();
            units.Door = new GameObject("Door").transform;
            units.Door.position = door;
            units.BaseResourceDropPoint = new GameObject("DropPoint").AddComponent<ResourcesDropPoint>();
            units.BaseResourceDropPoint.transform.position = dropPoint;
            units.BaseResourceDropPoint.AcceptedResources.AddRange(resources);

            var camera = new GameObject("Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 0, -10);
            return level;
        }

        /// <summary>
        /// A child "image" with an Animator ("idle" first, "awake", "work" raising OnAnimationSync halfway,
        /// "attack", "die", 1 s each) beside an AnimationHelper.
        /// </summary>
        public static Animator Image(GameObject go)
        {
            var image = Child(go, "image");
            var animator = image.AddComponent<Animator>();
            foreach (var state in new[] { "idle", "awake", "work", "attack", "die" })
            {
                animator.AddState(state);
            }

            animator.AddEvent("work", .5f, "OnAnimationSync");
            image.AddComponent<AnimationHelper>();
            return animator;
        }

        /// <summary>
        /// A worker of that type, visible at home, with a "stoned_pos" child. Build the level first.
        /// </summary>
        public static T Worker<T>(Vector3 position, E_PEOPLE_TYPE type) where T : AbstractWorker
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            go.transform.position = position;
            go.AddComponent<SphereCollider>().radius = .3f;
            Image(go);
            Child(go, "stoned_pos");
            var worker = go.AddComponent<T>();
            worker.WorkerType = type;
            worker.Config.VisibleAtHomePoint = true;
            go.SetActive(true);
            return worker;
        }

        /// <summary>
        /// A hero whose FightingWeapon hits 5 every half second.
        /// </summary>
        public static BaseHero Hero(Vector3 position)
        {
            var hero = Worker<BaseHero>(position, E_PEOPLE_TYPE.E_HERO);
            var weapon = hero.gameObject.AddComponent<FightingWeapon>();
            weapon.Damage = 5f;
            weapon.AttackCooldown = .5f;
            return hero;
        }

        /// <summary>
        /// A state the given worker type works for workTime seconds with its "work" clip; set Price and
        /// Reward on the result.
        /// </summary>
        public static StateInfo Work(string name, float workTime, E_PEOPLE_TYPE type = E_PEOPLE_TYPE.E_WORKER)
        {
            var state = new StateInfo { StateName = name, WorkerType = type, WorkTime = workTime };
            state.Animations[type] = "work";
            return state;
        }

        /// <summary>
        /// A clickable interactable tagged "Field" (radius 0.6) with a hit image, built the inactive way.
        /// Build the level first.
        /// </summary>
        public static InteractableObject Field(Vector3 position, params StateInfo[] states) =>
            Clickable(new GameObject("field") { tag = "Field" }, position, states);

        /// <summary>
        /// An enemy prefab: collider, "image", a hit circle, an HP bar, MouseEvents, then T with its config
        /// (no price to target it, fought by heroes). Build the level first.
        /// </summary>
        public static T EnemyPrefab<T>(string name, EnemyType type, float hp) where T : CEnemy
        {
            var go = Engine.CreatePrefab(name);
            go.AddComponent<SphereCollider>().radius = .5f;
            Image(go);
            Child(go, "circle").AddComponent<HitCircle>();
            var bar = Child(go, "hp").AddComponent<CProgressBar>();
            bar.Fill = Child(bar.gameObject, "fill").transform;
            go.AddComponent<MouseEvents>();
            var enemy = go.AddComponent<T>();
            enemy.Config.Type = type;
            enemy.Config.CanBeTargetedBy = E_PEOPLE_TYPE.E_HERO;
            enemy.Config.BaseHp = hp;
            enemy.Config.SetTargetPrice = new ResourceList();
            return enemy;
        }

        /// <summary>
        /// A spawn point of that prefab whose patrol graph holds the given local points (none: its own
        /// position); it spawns once the level starts.
        /// </summary>
        public static EnemySpawnPoint SpawnPoint(Vector3 position, GameObject prefab, params Vector3[] patrol)
        {
            var go = new GameObject("spawn");
            go.SetActive(false);
            go.transform.position = position;
            var spawn = go.AddComponent<EnemySpawnPoint>();
            spawn.EnemyPrefab = prefab;
            spawn.MovingGraph = go.AddComponent<Graph>();
            foreach (var point in patrol.Length > 0 ? patrol : new[] { Vector3.zero })
            {
                spawn.MovingGraph.Points.Add(new GraphPoint { Point = point });
            }

            go.SetActive(true);
            return spawn;
        }

        /// <summary>
        /// Points the mouse at the object through the main camera and presses the button, for the next frame.
        /// </summary>
        public static void Click(GameObject target, int button = 0)
        {
            var camera = Camera.main;
            Vector3 p = target.transform.position - camera.transform.position;
            float h = camera.orthographicSize, w = h * Screen.width / Screen.height;
            Input.SetMousePosition(new Vector3((p.x / (2 * w) + .5f) * Screen.width, (p.y / (2 * h) + .5f) * Screen.height, 0));
            Input.PressMouseButton(button);
        }

        /// <summary>
        /// Level1: a road from the drop point past the door to the spawn point, with a spur to the field; a
        /// worker and a hero at home; a field whose repeating "harvest" costs 2 gold and puts 3 wheat in the
        /// worker's bag; 5 gold to start, 6 wheat to finish; a skeleton (10 HP, 1 gold to send the hero)
        /// patrolling the far end.
        /// </summary>
        public static void Build()
        {
            Sprite gold = Sprite("gold"), wheat = Sprite("wheat");
            var road = Road(new Vector2(-2, 0), Vector2.zero, new Vector2(2, 0), new Vector2(4, 0), new Vector2(6, 0), new Vector2(8, 0));
            // The field's own point off the road: workers stop one point before their target's.
            road.Points.Add(new Point { Position = new Vector2(2, 1), Property = "", Links = { 2 } });
            var level = Level(Vector3.zero, new Vector3(-2, 0, 0), gold, wheat);
            level.Resources[gold] = 5;
            level.Goal[wheat] = 6;
            Worker<Worker>(Vector3.zero, E_PEOPLE_TYPE.E_WORKER);
            Hero(Vector3.zero);

            var harvest = Work("harvest", 3f);
            harvest.Price.Resources[gold] = 2;
            harvest.Reward[wheat] = 3;
            harvest.RewardToBag = true;
            harvest.NextState = "harvest";
            Field(new Vector3(2, 1.2f, -1), harvest);

            var skeleton = EnemyPrefab<CEnemy>("skeleton", EnemyType.SKELETON, 10f);
            skeleton.Config.SetTargetPrice[gold] = 1;
            SpawnPoint(new Vector3(8, 0, 0), skeleton.gameObject, Vector3.zero, new Vector3(-2, 0, 0));
        }

        /// <summary>
        /// Adds the driver that logs each resource change and clicks the field at 2 s and the enemy at 12 s;
        /// call once Level1 is loaded.
        /// </summary>
        public static void Script()
        {
            new GameObject("Script").AddComponent<Driver>();
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        // The inactive way: the interactable's Awake reads its states.
        private static InteractableObject Clickable(GameObject go, Vector3 position, StateInfo[] states)
        {
            go.SetActive(false);
            go.transform.position = position;
            go.AddComponent<SphereCollider>().radius = .6f;
            var image = Child(go, "image");
            image.AddComponent<SpriteRenderer>().sharedMaterial = new Material { name = "hit_material" };
            image.AddComponent<HitImage>();
            go.AddComponent<MouseEvents>();
            var io = go.AddComponent<InteractableObject>();
            io.States.AddRange(states);
            go.SetActive(true);
            return io;
        }

        // What frees a stunned or stoned worker: one second of a worker's work.
        private static InteractableObject Effect(string name) =>
            Clickable(Engine.CreatePrefab(name), Vector3.zero, new[] { Work("free " + name, 1f) });

        private class Driver : MonoBehaviour
        {
            private IEnumerator Start()
            {
                var level = CLevelController.Instance;
                level.OnResourceCountChange.AddListener(() => Debug.Log("Script: resources " +
                    string.Join(", ", level.Resources.Select(r => $"{r.Key.name} {r.Value}"))));
                yield return new WaitForSeconds(2f);
                Debug.Log("Script: clicks the field");
                Click(FindObjectOfType<InteractableObject>().gameObject);
                yield return new WaitForSeconds(10f);
                Debug.Log("Script: clicks the enemy");
                Click(FindObjectOfType<CEnemy>().gameObject);
            }
        }
    }
}
