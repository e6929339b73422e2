/*
 * Spawns enemies from a prefab at a point and reuses returned ones as a pool; it can also summon
 * extra enemies on request. Awake resolves the spawn position and snaps it, and each MovingGraph
 * point, to the nearest road waypoint. Start chooses what starts the spawn job. With no
 * GameEventTrigger components and no target weather, the job starts with the level. Otherwise it
 * starts once all triggers report true and, if TargetWeather is set, that weather is active. The
 * job spawns an enemy at once, then one per SpawnCooldown seconds spent below
 * MaxConcurrentEnemies, until EnemiesLevelLimit spawns are reached.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace game
{
    public class EnemySpawnPoint : MonoBehaviour
    {
        public int MaxConcurrentEnemies = 1;
        public float SpawnCooldown = 20f;
        /// <summary>
        /// This limit is compared with the number of SpawnEnemy calls across every run of the job.
        /// A value of zero also makes Summon do nothing.
        /// </summary>
        public int EnemiesLevelLimit = 1000;

        public Graph MovingGraph;
        public GameObject EnemyPrefab;
        public float StartDelay;
        public Animator SpawnAnimator;

        [Header("If not NONE, works only while target weather is active")]
        public WeatherTypes TargetWeather;

        [HideInInspector]
        public Vector3 SpawnPoint;

        public Point RoadPoint;
        public readonly EnemyEvent OnEnemySpawned = new EnemyEvent();
        public readonly List<Point> MovingGraphWaypoints = new List<Point>();
        /// <summary>
        /// Holds enemies spawned through SpawnEnemy that have not been returned. Only these count
        /// toward MaxConcurrentEnemies, and only these are pooled on return.
        /// </summary>
        readonly List<IEnemy> _activeEnemies = new List<IEnemy>();
        /// <summary>
        /// Holds returned enemies, kept inactive for NewEnemy to reuse.
        /// </summary>
        readonly List<IEnemy> _disabledEnemies = new List<IEnemy>();
        readonly List<GameEventTrigger> _activationTriggers = new List<GameEventTrigger>();

        bool _isFirstStart = true;
        Coroutine _spawnCoroutine;
        /// <summary>
        /// Only SpawnEnemy increments this count.
        /// </summary>
        int _summonedEnemiesCount;
        /// <summary>
        /// Grows only while a slot is free. It keeps its value when the job is stopped and
        /// restarted.
        /// </summary>
        float _timeFromLastSpawn;
        WeatherController _weatherController;
        bool _spawnerStopped;

        const string SpawnPointName = "spawn_point";

        /// <summary>
        /// Enemies not in the active list are destroyed instead of pooled. This covers summons,
        /// enemies from other points, and enemies already returned.
        /// </summary>
        public void PutEnemyBackToPool(IEnemy enemy)
        {
            if (_activeEnemies.Contains(enemy))
            {
                _activeEnemies.Remove(enemy);
                enemy.CharacterController.gameObject.SetActive(false);
                _disabledEnemies.Add(enemy);
            }
            else
            {
                Destroy(enemy.CharacterController.gameObject);
            }
        }

        public void StartSpawnJob()
        {
            // After StopSpawnJob, triggers, weather and level start can no longer restart this
            // point. Stopping the previous coroutine keeps a single job running.
            if (_spawnerStopped) return;
            if (_spawnCoroutine != null) StopCoroutine(_spawnCoroutine);
            _spawnCoroutine = StartCoroutine(SpawnPointJob());
        }

        public void Summon(GameObject prefab, int count)
        {
            if (EnemiesLevelLimit == 0) return;
            StartCoroutine(SummonCoroutine(prefab, count));
        }

        IEnumerator SummonCoroutine(GameObject prefab, int count)
        {
            while (count > 0)
            {
                // Summons are not counted against the level limit: they do not pass through
                // SpawnEnemy.
                var enemy = Instantiate(prefab).GetComponent<IEnemy>();
                enemy.Reset();
                enemy.IsSummoned = true;
                enemy.Spawn(this);
                count--;
                yield return new WaitForSeconds(1);
            }
        }

        public void StopSpawnJob()
        {
            if (_spawnCoroutine != null) StopCoroutine(_spawnCoroutine);
            _spawnerStopped = true;
        }

        void Awake()
        {
            var spawnPointObject = transform.Find(SpawnPointName);
            // The child named spawn_point supplies the position when present; otherwise this
            // object's own position is used.
            SpawnPoint = spawnPointObject?.transform.position ?? transform.position;
            RoadPoint = CWaypoints.Instance.GetNearPoint(SpawnPoint);
            // Graph points are local to the graph's transform, so they are converted to world
            // space before being snapped to road waypoints.
            MovingGraph.Points.ForEach(point =>
            {
                MovingGraphWaypoints.Add(
                    CWaypoints.Instance.GetNearPoint(MovingGraph.transform.TransformPoint(point.Point)));
            });
        }

        void Start()
        {
            _weatherController = CLevelController.Instance.WeatherController;
            _activationTriggers.AddRange(GetComponents<GameEventTrigger>());
            _activationTriggers.ForEach(t =>
            {
                t.OnTriggerActivated.AddListener(OnActivationTrigger);
                t.Init();
            });

            if (TargetWeather != WeatherTypes.NONE)
            {
                _weatherController.OnWeatherChange.AddListener(OnWeatherChanged);
            }

            if (_activationTriggers.Count == 0 && TargetWeather == WeatherTypes.NONE)
            {
                CLevelController.Instance.OnLevelStarted.AddListener(StartSpawnJob);
            }
        }

        void OnActivationTrigger()
        {
            // With a target weather set, triggers alone can't start spawning under another
            // weather. OnWeatherChanged starts it later, once all triggers report true.
            if (TargetWeather != WeatherTypes.NONE && TargetWeather != _weatherController.ActiveWeather) return;

            if (_activationTriggers.All(t => t.CheckIfTriggered()))
            {
                StartSpawnJob();
            }
        }

        void OnWeatherChanged(WeatherTypes weatherType)
        {
            // Weather changes are ignored until every trigger reports true. With no triggers, All
            // returns true, so weather alone decides.
            if (!_activationTriggers.All(t => t.CheckIfTriggered())) return;
            if (weatherType == TargetWeather)
            {
                StartSpawnJob();
            }
            else
            {
                // Any other weather stops spawning and sends the active enemies back. They stay
                // counted as active until returned through PutEnemyBackToPool.
                if (_spawnCoroutine != null) StopCoroutine(_spawnCoroutine);
                _activeEnemies.ForEach(e => { e.MoveBackToSpawnPoint(); });
            }
        }

        IEnumerator SpawnPointJob()
        {
            // The start delay applies only to the first run of the job.
            if (StartDelay > 0 && _isFirstStart)
            {
                _isFirstStart = false;
                yield return new WaitForSeconds(StartDelay);
            }

            // One enemy is spawned before the limit is first checked.
            yield return SpawnEnemyCoroutine();

            while (_summonedEnemiesCount < EnemiesLevelLimit)
            {
                if (_activeEnemies.Count < MaxConcurrentEnemies)
                {
                    // With SpawnCooldown 20 and a free slot, the next spawn comes after 20 seconds
                    // of accumulated free-slot time.
                    _timeFromLastSpawn += Time.deltaTime;
                    if (_timeFromLastSpawn >= SpawnCooldown)
                    {
                        _timeFromLastSpawn = 0;
                        yield return SpawnEnemyCoroutine();
                    }
                }

                yield return null;
            }
        }

        IEnumerator SpawnEnemyCoroutine()
        {
            if (SpawnAnimator != null)
            {
                // With a spawn animator, the enemy appears on the animation's callback event. The
                // listener is removed once the clip finishes, so it fires only for this spawn; one
                // left by a job stopped during the clip is removed first.
                SpawnAnimator.GetComponent<AnimationCallback>().CallbackEvent.RemoveListener(SpawnEnemy);
                SpawnAnimator.GetComponent<AnimationCallback>().CallbackEvent.AddListener(SpawnEnemy);
                SpawnAnimator.Play("Spawn");

                // The code waits one frame so the animator has entered Spawn before its
                // normalizedTime is read.
                yield return null;
                while (SpawnAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
                {
                    yield return null;
                }

                SpawnAnimator.GetComponent<AnimationCallback>().CallbackEvent.RemoveListener(SpawnEnemy);
            }
            else
            {
                SpawnEnemy();
                yield return null;
            }
        }

        void SpawnEnemy()
        {
            Debug.Log("SpawnEnemyCalled");
            var enemy = NewEnemy();
            _activeEnemies.Add(enemy);
            _summonedEnemiesCount++;
            OnEnemySpawned.Invoke(enemy);
            enemy.Spawn(this);
        }

        IEnemy NewEnemy()
        {
            // A new instance is created only when the pool is empty. Otherwise the first pooled
            // enemy is taken out and reset.
            if (_disabledEnemies.Count == 0)
            {
                return Instantiate(EnemyPrefab).GetComponent<IEnemy>();
            }

            var enemy = _disabledEnemies.First();
            _disabledEnemies.Remove(enemy);
            enemy.Reset();
            return enemy;
        }
    }
}
