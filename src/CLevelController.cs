using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Interactable;

namespace game
{
    /// <summary>
    /// The level: its resources and goal, the level events, and the statistics when it is finished.
    /// </summary>
    public class CLevelController : MonoBehaviour
    {
        private const int ScorePerMedal = 1000;

        public static CLevelController Instance { get; private set; }

        /// <summary>
        /// The level's resources, starting with the counts set here.
        /// </summary>
        public ResourceList Resources = new ResourceList();

        /// <summary>
        /// The level is finished once the resources reach these counts.
        /// </summary>
        public ResourceList Goal = new ResourceList();

        /// <summary>
        /// Finish times in seconds; each one the level's time does not pass adds a medal to the first.
        /// </summary>
        public List<float> MedalTimes = new List<float>();

        /// <summary>
        /// The UI cells of the resources: an Image with the resource sprite and a Text with the count.
        /// </summary>
        public List<GameObject> ResourceCells = new List<GameObject>();

        public CBubble Bubble;
        public WeatherController WeatherController;
        public GameObject DefaultCheckMark;
        public InteractableObject StunInteractablePrefab;
        public InteractableObject StonedInteractablePrefab;
        public InteractableObject FrozenInteractablePrefab;
        public InteractableObject SandInteractablePrefab;
        public float FinishDelay = 3f;

        private bool _started;
        private bool _finished;
        private float _startTime;

        public CBonusesController BonusesController { get; } = new CBonusesController();
        public UnityEvent OnLevelStarted { get; } = new UnityEvent();
        public UnityEvent OnLevelFinished { get; } = new UnityEvent();
        public UnityEvent OnRoadDangerChange { get; } = new UnityEvent();
        public UnityEvent OnResourceCountChange { get; } = new UnityEvent();
        public EnemyEvent OnEnemyDefeated { get; } = new EnemyEvent();

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// The level starts on the first frame, after every Start has run.
        /// </summary>
        private void Update()
        {
            if (_started)
            {
                return;
            }

            _started = true;
            _startTime = Time.time;
            ShowResources();
            OnLevelStarted.Invoke();
        }

        public CUnitController GetUnitController() => CUnitController.Instance;

        /// <summary>
        /// Pays the whole price, or nothing when the resources are short.
        /// </summary>
        public bool PayPrice(ResourceList price)
        {
            if (!EnoughResources(price))
            {
                return false;
            }

            foreach (var pair in price)
            {
                Resources[pair.Key] = Resources.GetValueOrDefault(pair.Key) - pair.Value;
                // A resource spent to nothing is no longer held.
                if (Resources[pair.Key] == 0)
                {
                    Resources.Remove(pair.Key);
                }
            }

            ShowResources();
            OnResourceCountChange.Invoke();
            return true;
        }

        public void AddResources(ResourceList resources)
        {
            foreach (var pair in resources)
            {
                Resources[pair.Key] = Resources.GetValueOrDefault(pair.Key) + pair.Value;
            }

            ShowResources();
            OnResourceCountChange.Invoke();
            if (!_finished && Goal.Count > 0 && EnoughResources(Goal))
            {
                _finished = true;
                StartCoroutine(FinishLevel());
            }
        }

        public bool EnoughResources(ResourceList resources) =>
            resources.All(pair => Resources.GetValueOrDefault(pair.Key) >= pair.Value);

        public GameObject GetResourceCell(Sprite resource) =>
            ResourceCells.Find(cell => cell.GetComponentInChildren<Image>().sprite == resource);

        public IEnumerable<InteractableObject> QueryInteractableObjectsByTag(string tag) =>
            FindObjectsOfType<InteractableObject>(true).Where(o => o.gameObject.CompareTag(tag));

        private void ShowResources()
        {
            foreach (GameObject cell in ResourceCells)
            {
                Sprite resource = cell.GetComponentInChildren<Image>().sprite;
                cell.GetComponentInChildren<Text>().text = Resources.GetValueOrDefault(resource).ToString();
            }
        }

        /// <summary>
        /// Runs from the next frame, out of the resource change that reached the goal.
        /// </summary>
        private IEnumerator FinishLevel()
        {
            float time = Time.time - _startTime;
            yield return null;
            OnLevelFinished.Invoke();
            SaveStatistics(time);
            yield return new WaitForSeconds(FinishDelay);
            CSceneManager sceneManager = GameController.Instance.GetSceneManager();
            sceneManager.MoveToScene(string.IsNullOrEmpty(sceneManager.AfterLevelCartoonScene)
                ? "MapScene"
                : sceneManager.AfterLevelCartoonScene, false);
        }

        private void SaveStatistics(float time)
        {
            int level = GameController.Instance.CurrentLevelNumber;
            IPlayerProfile profile = GameController.Instance.Profile;
            LevelStatistics stats = profile.GetLevelStats(level);
            int medal = 1 + MedalTimes.Count(t => time <= t);
            stats.BestCompleteTime = stats.CompleteCount == 0 ? time : Mathf.Min(stats.BestCompleteTime, time);
            stats.CompleteCount++;
            stats.LastCompleteTime = time;
            stats.LastScore = medal * ScorePerMedal;
            stats.BestScore = Mathf.Max(stats.BestScore, stats.LastScore);
            stats.Medal = Mathf.Max(stats.Medal, medal);
            profile.SetLevelStats(level, stats);
        }
    }
}
