/*
 * Holds the settings and award list read as JSON from StreamingAssets, the text table, and the
 * scene, sound, profile, resolution and award managers, all reached through the static Instance.
 * Awake builds them in a fixed order: settings first, then the managers that take their values,
 * then the profile, and the awards component last. The settings-backed properties need that Awake
 * to have run, and Update only serves the cheat key.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using CardGame;
using UnityEngine;

namespace game
{
    /// <summary>
    /// The one object that lives for the whole run: settings, texts, the profile and the
    /// managers. The first scene creates it; a second one destroys itself.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// These names are joined to Application.streamingAssetsPath: the first two through
        /// ReadData, and the texts file directly in Awake.
        /// </summary>
        private const string SettingsFile = "settings.json";
        private const string AwardsFile = "awards.json";
        private const string TextsFile = "texts.txt";

        /// <summary>
        /// Clips the sound manager finds by name.
        /// </summary>
        public List<AudioClip> Sounds = new List<AudioClip>();

        private Settings _settings;
        private TextReplaceController _textReplaceController;
        private CSceneManager _sceneManager;
        private CSoundManager _soundManager;
        private CAwardsController _awardsController;
        private ProfileManager _profileManager;
        private CScreenResolutionController _screenResolutionController;

        /// <summary>
        /// The first object to wake sets this, and only that object clears it in OnDestroy.
        /// </summary>
        public static GameController Instance { get; private set; }
        public IPlayerProfile Profile { get; private set; }
        public List<AwardInfo> AwardsConfig { get; private set; }
        /// <summary>
        /// Folder for screenshots, created when asked for.
        /// </summary>
        public string ImagesSavePath => Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, _settings.ImagesSavePath)).FullName;
        public int CurrentLevelNumber { get; internal set; }
        public bool IsMapCheats => _settings.IsMapCheats;
        public bool IsCollectorMode => _settings.IsCollectorMode;

        public TextReplaceController GetTextReplaceController() => _textReplaceController;
        public CSceneManager GetSceneManager() => _sceneManager;
        public CSoundManager GetSoundManager() => _soundManager;
        public CAwardsController GetAwardsController() => _awardsController;
        public ProfileManager GetProfileManager() => _profileManager;
        public CScreenResolutionController GetScreenResolutionController() => _screenResolutionController;
        /// <summary>
        /// Logo files, relative to StreamingAssets.
        /// </summary>
        public IEnumerable<string> GetLogosPathes() => _settings.Logos;

        private void Awake()
        {
            // A later copy disables itself first, because Destroy only takes effect at the end of
            // the frame and disabling keeps its Update from running until then.
            if (Instance != null)
            {
                enabled = false;
                Destroy(gameObject);
                return;
            }
            Instance = this;
            // Keeps this object, its AudioSources and its awards component through scene loads.
            DontDestroyOnLoad(gameObject);

            // Enums in both JSON files are read by name, and property names match case-sensitively
            // by default, so keys must match the C# names exactly.
            var options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
            _settings = JsonSerializer.Deserialize<Settings>(ReadData(SettingsFile), options);
            AwardsConfig = JsonSerializer.Deserialize<List<AwardInfo>>(ReadData(AwardsFile), options);
            _textReplaceController = new TextReplaceController(Path.Combine(Application.streamingAssetsPath, TextsFile));
            _sceneManager = new CSceneManager(this);
            // Both AudioSources live on this persistent object, together with the inspector's clip
            // list.
            _soundManager = new CSoundManager(gameObject.AddComponent<AudioSource>(), gameObject.AddComponent<AudioSource>(), Sounds);
            _screenResolutionController = new CScreenResolutionController();
            // Score thresholds from settings are passed in before the profile loads.
            _profileManager = new ProfileManager(_settings.ScorePointsLevels);
            Profile = _profileManager.LoadProfile();

            // Added last: its Awake reads the profile.
            _awardsController = GetComponent<CAwardsController>();
            if (_awardsController == null)
            {
                _awardsController = gameObject.AddComponent<CAwardsController>();
            }
            // The coroutine runs on this persistent object, so it keeps going across scene loads.
            StartCoroutine(_screenResolutionController.CheckWindowHeight());
        }

        private void Update()
        {
            if (!IsMapCheats || !Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                return;
            }
            // Only the first ICheat among the active behaviours found is triggered per press, and
            // the search order is not fixed.
            foreach (var behaviour in FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour is ICheat cheat)
                {
                    cheat.NumPadEnterCheat();
                    return;
                }
            }
        }

        private void OnDestroy()
        {
            // Stops the destroyed duplicate from clearing the live instance.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// Reads the whole file at once, so a missing file throws inside Awake.
        /// </summary>
        private static string ReadData(string fileName) => File.ReadAllText(Path.Combine(Application.streamingAssetsPath, fileName));

        /// <summary>
        /// This is the shape of settings.json: a property with no key keeps its default, so a
        /// missing list stays null.
        /// </summary>
        private class Settings
        {
            public bool IsCollectorMode { get; set; }
            public bool IsMapCheats { get; set; }
            public string ImagesSavePath { get; set; }
            public List<string> Logos { get; set; }
            public List<int> ScorePointsLevels { get; set; }
        }
    }
}
