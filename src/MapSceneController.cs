/*
 * Runs a level-select map with two level sets, standard and collector, plus a popup bubble that
 * shows a level's stats. On Start, MapSceneController gathers every MapButton under both content
 * roots. It sorts them by level number into standard, collector and mini-game lists and disables
 * them all. It then picks the view to open from the cheat flag, collector mode, the medal on
 * LastSeLevelButton, the scene manager's view flag and profile data. SwitchToView re-enables
 * medaled buttons, draws the road, places the pointer and map, and refreshes the counters;
 * MapBubble is built in Awake, and ShowBubble and HideBubble forward to it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace game
{
	public class MapSceneController : MonoBehaviour
	{
		/// <summary>
		/// Panel that MoveCameraToLevel shifts, so that the chosen level is brought into view.
		/// </summary>
		public RectTransform MoveRect;
		public GameObject Map;

		public GameObject Bubble;
		public Text CompleteSeText;
		public Text CompleteCeText;
		public GameObject CollectLevelsTutor;
		public GameObject Finger;
		public Button SwitchViewButton;
		public GameObject ContentSE;
		public GameObject ContentCE;

		/// <summary>
		/// The medal on this button gates both the collector view in Start and whether the view
		/// switch button is interactable.
		/// </summary>
		public MapButton LastSeLevelButton;

		/// <summary>
		/// Found in Awake under each content root, inactive children included; SwitchToView clears
		/// and redraws only the one for the shown view.
		/// </summary>
		private MapRoad _roadSe;
		private MapRoad _roadCe;

		MapButton _selectedLevel;
		MapButton _standardCurrentLevel,
			_collectCurrentLevel;

		Text _bubbleText;
		/// <summary>
		/// True while the standard view is shown; SwitchLevels flips it, and SetCompleteCount and
		/// PlayLastAvailableLevel read it.
		/// </summary>
		bool _standardLevelsVisible = true;

		/// <summary>
		/// Filled once by CollectLevelButtons in ascending level order; SwitchToView and
		/// PlayLastAvailableLevel rely on that order when they take the first unmedaled entry or
		/// Last().
		/// </summary>
		readonly List<MapButton> _standardLevels = new List<MapButton>();
		readonly List<MapButton> _collectLevels = new List<MapButton>();
		readonly List<MapButton> _miniLevels = new List<MapButton>();

		bool _dragEnabled;

		MapBubble _mapBubble;

		private IPlayerProfile _profile;
		private GameController _gc;

		/// <summary>
		/// Resolves dependencies before Start runs; the bubble is given the popup root, the map and
		/// this object as its canvas.
		/// </summary>
		void Awake()
		{
			_gc = GameController.Instance;
			_profile = _gc.Profile;
			_mapBubble = new MapBubble(Bubble, Map, gameObject);
			_roadSe = ContentSE.GetComponentInChildren<MapRoad>(true);
			_roadCe = ContentCE.GetComponentInChildren<MapRoad>(true);
		}

		void Start()
		{
			// Must run before any SwitchToView call, because the lists stay empty until this fills
			// them.
			CollectLevelButtons();

			// Cheat mode unlocks every button in all three lists and skips the medal-based view
			// choice. It opens the standard view, unless the scene manager asks for the collector
			// view.
			if (_gc.IsMapCheats)
			{
				_standardLevels.ForEach(b => b.Enable());
				_collectLevels.ForEach(b => b.Enable());
				_miniLevels.ForEach(b => b.Enable());

				// The flag being true means the collector view, so it is negated to give the
				// isStandard argument.
				SwitchToView(!GameController.Instance.GetSceneManager().MapSceneCeViewFlag);

				return;
			}

			// Outside collector mode, or while LastSeLevelButton has no medal, only the standard
			// view opens.
			if (!_gc.IsCollectorMode || LastSeLevelButton.Stats.Medal == 0)
			{
				SwitchToView(true);
				return;
			}

			if (GameController.Instance.GetSceneManager().MapSceneCeViewFlag)
				SwitchToView(false);
			else
			{
				// The tutorial shows until DisableCollectorTutor stores this flag; SwitchToView
				// runs afterwards and moves the pointer again whenever it finds a level to select.
				if (!_profile.HasFlag("collector_tutor_disabled"))
				{
					CollectLevelsTutor.SetActive(true);
					Finger.transform.position = CollectLevelsTutor.transform.position;
					SwitchToView(false);
				}
				else
				{
					// With the tutorial already dismissed, the collector view opens when the last
					// launched level lies in 46..60 or is one of these numbers. For example, 50 or
					// 401 opens the collector view, while 45 or 61 opens the standard view.
					var unavailableLevels = new List<int> { 69, 70, 401, 402, 403 };
					// The level number that PlayLevel stored when a level was last launched.
					int lastNotCompletedLevel = _gc.Profile.GetIntParam("last_loaded_level");
					var showCollector = lastNotCompletedLevel >= 46 &&
						(lastNotCompletedLevel <= 60 || unavailableLevels.Contains(lastNotCompletedLevel));
					SwitchToView(!showCollector);
				}
			}	
		}

		/// <summary>
		/// Writes "medaled/total" for each set, counting only non-mini-game buttons; for example 12
		/// medaled of 30 gives "12/30". Only the counter of the view being shown is active.
		/// </summary>
		void SetCompleteCount()
		{
			CompleteSeText.text = $"{_standardLevels.Count(b => b.Stats.Medal > 0 && b.MiniGameType == MINIGAME_TYPE.NONE)}/{_standardLevels.Count(b => b.MiniGameType == MINIGAME_TYPE.NONE)}";
			CompleteCeText.text = $"{_collectLevels.Count(b => b.Stats.Medal > 0 && b.MiniGameType == MINIGAME_TYPE.NONE)}/{_collectLevels.Count(b => b.MiniGameType == MINIGAME_TYPE.NONE)}";
			CompleteSeText.gameObject.SetActive(_standardLevelsVisible);
			CompleteCeText.gameObject.SetActive(!_standardLevelsVisible);
		}

		/// <summary>
		/// Shows one set, hides the bubble and sets up the switch button. It then finds the first
		/// unmedaled button and the last medaled one to draw the road and choose where the pointer
		/// and the map go.
		/// </summary>
		void SwitchToView(bool isStandard)
		{
			_standardLevelsVisible = isStandard;

            ContentSE.SetActive(_standardLevelsVisible) ;
            ContentCE.SetActive(!_standardLevelsVisible);

            HideBubble();
			SetCompleteCount();

			// The switch stays disabled until LastSeLevelButton has a medal, unless cheats are on.
			SwitchViewButton.interactable =
				LastSeLevelButton.Stats.Medal != 0 || _gc.IsMapCheats;
			// The label names the other view, the one the button switches to.
			SwitchViewButton.GetComponentInChildren<Text>().text = isStandard
				? _gc.GetTextReplaceController().GetTextByKey("CollectionLevels")
				: _gc.GetTextReplaceController().GetTextByKey("NormalLevels");

			var levels = isStandard ? _standardLevels : _collectLevels;
			var road = isStandard ? _roadSe : _roadCe;

			// Clears the previous road before it is redrawn for this view.
			road.ClearRoadPoints();

			MapButton firstGray = null;
			MapButton lastGreen = null;

			// Every button starts disabled, so each medaled one is re-enabled here. lastGreen ends
			// as the last medaled button in list order and firstGray as the first with medal 0.
			// For medals [2,1,0,3,0], firstGray is the third button and lastGreen the fourth.
			foreach (var button in levels)
				if (button.Stats.Medal > 0)
				{
					button.Enable();
					lastGreen = button;
				}
				else if (button.Stats.Medal == 0 && firstGray == null)
					firstGray = button;

			// With both found, the road is drawn straight to the last medaled level, then a
			// coroutine extends it from there to the first unmedaled one. With only unmedaled
			// buttons, no road is drawn.
			if (firstGray != null && lastGreen != null)
			{
				road.ShowToPoint(lastGreen.transform.position);
				StartCoroutine(road.ShowFromPointToPoint(lastGreen.transform.position, firstGray.transform.position, 2.0f));
			}
			else if (firstGray == null)
				road.ShowToPoint(isStandard ? _standardLevels.Last().transform.position : _collectLevels.Last().transform.position);

			// The first unmedaled level becomes the selected next level; it is enabled even
			// without a medal so it can be played.
			if (firstGray != null)
			{
				SetSelectionPointer(firstGray);
				firstGray.Enable();
				ShowFirstTimeLevel(firstGray);
			}
			else
			{
				// When every level is done, the map centres on the last launched level if it
				// belongs to this view. Otherwise it centres on the last medaled level; with
				// neither, the pointer is hidden.
				var lastLoadedLevel = _gc.Profile.GetIntParam("last_loaded_level");
				var lastLoadedLevelButton = levels.Find(b => b.LevelNumber == lastLoadedLevel);
				if (lastLoadedLevelButton != null)
				{
					MoveCameraToLevel(lastLoadedLevelButton);
					SetSelectionPointer(lastLoadedLevelButton);
				}
				else if (lastGreen != null)
				{
					MoveCameraToLevel(lastGreen);
					SetSelectionPointer(lastGreen);
				}
				else
					Finger.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Moves the pointer onto the button and swaps in the button's own selection sprite before
		/// showing it.
		/// </summary>
		private void SetSelectionPointer(MapButton mapButton)
		{
			Finger.transform.position = mapButton.transform.position;
			Finger.GetComponentInChildren<Image>().sprite = mapButton.SelectionSprite;
			Finger.gameObject.SetActive(true);
		}

		/// <summary>
		/// Takes buttons from both content roots and calls Init on each with this controller. Mini
		/// games go to _miniLevels whatever their number; other buttons up to 60 are split by
		/// IsStandardEdition, not by the root they came from. A non-mini level 61 or above joins no
		/// list. Every button is disabled at the end.
		/// </summary>
		private void CollectLevelButtons()
		{
			var buttonsFullList = ContentSE.GetComponentsInChildren<MapButton>(true).ToList();
			buttonsFullList.AddRange(ContentCE.GetComponentsInChildren<MapButton>(true).ToList());
			// OrderBy is a stable sort, so buttons with equal numbers keep their order, standard
			// root first.
			buttonsFullList.OrderBy(b => b.LevelNumber).ToList()
				.ForEach(
					b =>
					{
						b.Init(this);
						if (b.MiniGameType != MINIGAME_TYPE.NONE)
							_miniLevels.Add(b);
						else if (b.LevelNumber <= 60)
						{
							if (b.IsStandardEdition)
								_standardLevels.Add(b);
							else
								_collectLevels.Add(b);
						}
						b.Disable();
					});
		}
		/// <summary>
		/// Jumps at once, with no animation, by setting MoveRect to the negated anchored position
		/// of the button. A button at (300, -120) puts MoveRect at (-300, 120).
		/// </summary>
		private void MoveCameraToLevel(MapButton mapButton)
		{
			var pos = mapButton.GetComponent<RectTransform>().anchoredPosition;
			var startPos = MoveRect.anchoredPosition;
			startPos.x = -pos.x;
			startPos.y = -pos.y;
			MoveRect.anchoredPosition = startPos;
		}

		/// <summary>
		/// The per-level flag, for example "level7_first_time", is set right after the animation
		/// starts, so the animation plays once per profile for each level.
		/// </summary>
		void ShowFirstTimeLevel(MapButton button)
		{
			MoveCameraToLevel(button);
			if (!_profile.HasFlag(string.Format("level{0}_first_time", button.LevelNumber)))
			{
				AnimateFirstTimeLevel(button.GetComponent<RectTransform>());
				_profile.SetFlag(string.Format("level{0}_first_time", button.LevelNumber));
			}
		}		

		/// <summary>
		/// Collapses the button to zero scale and makes the pointer image fully transparent at
		/// once. After 0.5 seconds it starts two lerps from 0 to 1, one on the scale and one on the
		/// alpha, and plays this object's AudioSource.
		/// </summary>
		void AnimateFirstTimeLevel(RectTransform buttonRect)
		{
			var fingerImage = Finger.GetComponentInChildren<Image>(true);
			buttonRect.localScale = new Vector3(0, 0, 0);
			fingerImage.color = new Color(1, 1, 1, 0);
			this.ExecAfterDelay(() =>
			{
				StartCoroutine(CommonIncludes.UniversalTimeLerp(0, 1.0f, 1.0f,
					delegate (float v) { buttonRect.localScale = new Vector3(v, v, v); }));
				StartCoroutine(CommonIncludes.UniversalTimeLerp(0, 1.0f, 1.0f,
					delegate (float v) { fingerImage.color = new Color(1, 1, 1, v); }));
				GetComponent<AudioSource>().Play();
			}, 0.5f);
		}

		/// <summary>
		/// Stores the flag that Start checks, so the collector tutorial is not shown again.
		/// </summary>
		public void DisableCollectorTutor()
		{
			GameController.Instance.Profile.SetFlag("collector_tutor_disabled");
			CollectLevelsTutor.gameObject.SetActive(false);
		}

		public void SwitchLevels()
		{
			SwitchToView(!_standardLevelsVisible);
		}

		/// <summary>
		/// Launches the first unmedaled level of the shown view, or its last level when all have
		/// medals; an empty list makes Last() throw.
		/// </summary>
		public void PlayLastAvailableLevel()
		{
			var levels = _standardLevelsVisible ? _standardLevels : _collectLevels;
			MapButton button = levels.Find(b => b.Stats.Medal == 0) ?? levels.Last();
			PlayLevel(button);
		}

		/// <summary>
		/// Saves the level number read later by Start and SwitchToView. When the level has a
		/// cartoon, the cartoon scene loads first and the scene manager records which level to
		/// start after it; otherwise the level loads directly.
		/// </summary>
		public void PlayLevel(MapButton clickedLevel)
		{
			GameController.Instance.Profile.SetIntParam("last_loaded_level", clickedLevel.LevelNumber);
			GameController.Instance.GetSceneManager().AfterLevelCartoonScene = clickedLevel.AfterLevelCartoonName;
			if (!string.IsNullOrEmpty(clickedLevel.CartoonName))
			{
				GameController.Instance.GetSceneManager().LevelAfterCartoon = clickedLevel.LevelNumber;
				GameController.Instance.GetSceneManager().MoveToScene(clickedLevel.CartoonName, false);
			}
			else
				GameController.Instance.GetSceneManager().LoadLevel(clickedLevel.LevelNumber);
		}

		public void ShowBubble(string message, Component component)
		{
			_mapBubble.Show(message, component);
		}

		public void ShowBubble(MapButton button)
		{
			_mapBubble.Show(button);
		}

		public void HideBubble()
		{
			_mapBubble.hide();
		}
	}

	/// <summary>
	/// Wraps the popup hierarchy: the constructor finds child objects by name once and fills the
	/// static labels from the text controller. The Show overloads switch child groups on and off
	/// for the kind of content, and SetPosition places the bubble beside a button.
	/// </summary>
	class MapBubble
	{
		GameObject body,
			first_time_text,
			simple_text,
			main_canvas,
			puzzle,
			_levelInfoHolder,
			_simpleHolder,
			_levelNumberHolder,
			puzzle_ok;

		Text _levelNumberText,
			complete_count,
			last_time,
			best_time,
			last_score,
			best_score,
			_miniGameName,
			_miniBestTitle,
			_bats_count,
			_shipsCount,
			_horsesCount,
			_raceScoreCount;

		/// <summary>
		/// The four stat rows of a regular level, all switched on or off together.
		/// </summary>
		List<GameObject> full_info;

		RectTransform bubbleRectTransform,
			mapRectTransform;
		/// <summary>
		/// Half the canvas size, taken once in the constructor; SetPosition uses it as the edge
		/// limit around the canvas centre.
		/// </summary>
		Vector2 halfInterfaceSize;

		TextReplaceController _textReplaceController;

		public int CompleteCount
		{
			set { complete_count.text = value.ToString(); }
		}

		public int LastTime
		{
			// Formats seconds as m:ss; 125 becomes "2:05".
			set { last_time.text = $"{value / 60}:{value % 60:00}"; }
		}

		public int BestTime
		{
			set { best_time.text = $"{value / 60}:{value % 60:00}"; }
		}

		public int LastScore
		{
			set { last_score.text = value.ToString(); }
		}

		public int BestScore
		{
			set { best_score.text = value.ToString(); }
		}

		public int Bats
		{
			set { _bats_count.text = value.ToString(); }
		}

		public int Ships
		{
			set { _shipsCount.text = value.ToString(); }
		}

		public int Horses
		{
			set { _horsesCount.text = value.ToString(); }
		}

		public int RaceScore
		{
			set { _raceScoreCount.text = value.ToString(); }
		}

		/// <summary>
		/// Each mini-game group holds the name, the completion row, the best title, its own counter
		/// row and the best score row. The shared objects sit in several groups, so Show hides
		/// every group before activating one.
		/// </summary>
		private readonly List<GameObject> _miniShotingInfo = new List<GameObject>();
		private readonly List<GameObject> _miniTournamentInfo = new List<GameObject>();
		private readonly List<GameObject> _miniBattleshipsInfo = new List<GameObject>();
		private readonly List<GameObject> _miniRaceInfo = new List<GameObject>();

		public MapBubble(GameObject _body, GameObject _map, GameObject _canvas)
		{
			_textReplaceController = GameController.Instance.GetTextReplaceController();

			body = _body;
			main_canvas = _canvas;
			bubbleRectTransform = body.GetComponent<RectTransform>();
			// The parent of the map; its anchored position acts as the camera offset in
			// SetPosition.
			mapRectTransform = _map.transform.parent.GetComponent<RectTransform>();
			halfInterfaceSize = main_canvas.GetComponent<RectTransform>().sizeDelta / 2;

			_levelInfoHolder = body.GetChildGameObject("holder");
			_simpleHolder = body.GetChildGameObject("simple_holder");
			_levelNumberText = body.GetChildGameObject("level_text").GetComponent<Text>();
			puzzle = body.GetChildGameObject("puzzle");
			puzzle_ok = puzzle.GetChildGameObject("ok");
			complete_count = body.GetChildGameObject("complete_count").GetComponent<Text>();
			
			// The text around "#p" becomes the prefix and postfix on either side of the count;
			// "Done #p times" gives "Done " and " times".
			string[] completeCountTmp = _textReplaceController.GetTextByKey("Complete_count").Split(new []{ "#p" }, System.StringSplitOptions.None);
			body.GetChildGameObject("complete_prefix").GetComponent<Text>().text = completeCountTmp.Length > 0 ? completeCountTmp[0] : "";
			body.GetChildGameObject("complete_postfix").GetComponent<Text>().text = completeCountTmp.Length > 1 ? completeCountTmp[1] : "";

			body.GetChildGameObject("time_text").GetComponent<Text>().text = _textReplaceController.GetTextByKey("Time") + " ";
			last_time = body.GetChildGameObject("time_value").GetComponent<Text>();
			body.GetChildGameObject("total_text").GetComponent<Text>().text = _textReplaceController.GetTextByKey("Score").Replace("#p", "");
			last_score = body.GetChildGameObject("total_value").GetComponent<Text>();

			body.GetChildGameObject("best_time_text").GetComponent<Text>().text = _textReplaceController.GetTextByKey("Best_time").Replace("#p", "");
			best_time = body.GetChildGameObject("best_time_value").GetComponent<Text>();
			body.GetChildGameObject("best_total_text").GetComponent<Text>().text = _textReplaceController.GetTextByKey("Best_score").Replace("#p", "");
			best_score = body.GetChildGameObject("best_total_value").GetComponent<Text>();

			first_time_text = body.GetChildGameObject("first_time_text");
			simple_text = body.GetChildGameObject("simple_text");

			_levelNumberHolder = body.GetChildGameObject("level_holder");

			full_info = new List<GameObject>();
			full_info.Add(body.GetChildGameObject("complete_holder"));
			full_info.Add(body.GetChildGameObject("last_time_holder"));
			full_info.Add(body.GetChildGameObject("best_time_holder"));
			full_info.Add(body.GetChildGameObject("best_total_holder"));

			_miniGameName = body.GetChildGameObject("mini_game_name").GetComponent<Text>();
			_miniBestTitle = body.GetChildGameObject("mini_best_title").GetComponent<Text>();

			body.GetChildGameObject("bats_text").GetComponent<Text>().text = _textReplaceController.GetTextByKey("Best_frog").Replace("#p", "");
			_bats_count = body.GetChildGameObject("bats_value").GetComponent<Text>();

			body.GetChildGameObject("ships_text").GetComponent<Text>().text = _textReplaceController.GetTextByKey("Best_ship") + " ";
			_shipsCount = body.GetChildGameObject("ships_value").GetComponent<Text>();

			body.GetChildGameObject("horses_text").GetComponent<Text>().text = _textReplaceController.GetTextByKey("WinCount").Replace("#p", "");
			_horsesCount = body.GetChildGameObject("horses_value").GetComponent<Text>();

			body.GetChildGameObject("race_score_text").GetComponent<Text>().text = _textReplaceController.GetTextByKey("Best_feather") + " ";
			_raceScoreCount = body.GetChildGameObject("race_score_value").GetComponent<Text>();

			_miniShotingInfo.Add(_miniGameName.gameObject);
			_miniShotingInfo.Add(body.GetChildGameObject("complete_holder"));
			_miniShotingInfo.Add(_miniBestTitle.gameObject);
			_miniShotingInfo.Add(body.GetChildGameObject("bats_holder"));
			_miniShotingInfo.Add(body.GetChildGameObject("best_total_holder"));

			_miniTournamentInfo.Add(_miniGameName.gameObject);
			_miniTournamentInfo.Add(body.GetChildGameObject("complete_holder"));
			_miniTournamentInfo.Add(_miniBestTitle.gameObject);
			_miniTournamentInfo.Add(body.GetChildGameObject("horses_holder"));
			_miniTournamentInfo.Add(body.GetChildGameObject("best_total_holder"));

			_miniBattleshipsInfo.Add(_miniGameName.gameObject);
			_miniBattleshipsInfo.Add(body.GetChildGameObject("complete_holder"));
			_miniBattleshipsInfo.Add(_miniBestTitle.gameObject);
			_miniBattleshipsInfo.Add(body.GetChildGameObject("ships_holder"));
			_miniBattleshipsInfo.Add(body.GetChildGameObject("best_total_holder"));

			_miniRaceInfo.Add(_miniGameName.gameObject);
			_miniRaceInfo.Add(body.GetChildGameObject("complete_holder"));
			_miniRaceInfo.Add(_miniBestTitle.gameObject);
			_miniRaceInfo.Add(body.GetChildGameObject("race_score_holder"));
			_miniRaceInfo.Add(body.GetChildGameObject("best_total_holder"));
		}

		/// <summary>
		/// Mini games are handed to ShowMiniGame. Regular levels show the level header and hide
		/// every mini-game group. A puzzle icon appears only in collector mode for levels with a
		/// puzzle part, marked found when the profile holds the piece flag for that level.
		/// </summary>
		public void Show(MapButton button)
		{
			var profile = GameController.Instance.Profile;

			if (button.MiniGameType != MINIGAME_TYPE.NONE)
			{
				ShowMiniGame(button);
				return;
			}

			_levelNumberHolder.SetActive(true);
			_levelInfoHolder.SetActive(true);
			_simpleHolder.SetActive(false);


			_miniShotingInfo.ForEach(f => f.SetActive(false));
			_miniBattleshipsInfo.ForEach(f => f.SetActive(false));
			_miniTournamentInfo.ForEach(f => f.SetActive(false));
			_miniRaceInfo.ForEach(f => f.SetActive(false));

			body.SetActive(true);
			_levelNumberText.text = _textReplaceController.GetLevelNameText(button.LevelNumber);


			PuzzleStatus puzzleStatus = PuzzleStatus.NONE;
			if (button.HasPuzzlePart && GameController.Instance.IsCollectorMode)
				puzzleStatus = profile.HasFlag(PuzzlePieceUI.PuzzlePiecePrefix + button.LevelNumber) ? PuzzleStatus.FOUND : PuzzleStatus.LOST;
			ShowPuzzle(puzzleStatus);

			// An unmedaled level shows only the first-time text, with no stats.
			if (button.Stats.Medal == 0)
			{
				full_info.ForEach(f => f.SetActive(false));
				first_time_text.SetActive(true);
				// Positioning runs through the button's ExecAfterDelay with zero delay, after the
				// content changes above, because SetPosition reads the bubble's size.
				button.ExecAfterDelay(() => SetPosition(button), 0);
				return;
			}

			CompleteCount = button.Stats.CompleteCount;
			LastTime = (int)button.Stats.LastCompleteTime;
			BestTime = (int)button.Stats.BestCompleteTime;
			LastScore = button.Stats.LastScore;
			BestScore = button.Stats.BestScore;
			full_info.ForEach(f => f.SetActive(true));
			first_time_text.SetActive(false);
			_miniGameName.gameObject.SetActive(false);

			// On EASY difficulty the time value and the first child of its row are hidden, along
			// with the whole best-time row.
			last_time.enabled = profile.Difficulty != DIFFICULTY_NAMES.EASY;
			last_time.transform.parent.GetChild(0).gameObject.SetActive(profile.Difficulty != DIFFICULTY_NAMES.EASY);
			best_time.transform.parent.gameObject.SetActive(profile.Difficulty != DIFFICULTY_NAMES.EASY);

			button.ExecAfterDelay(() => SetPosition(button), 0);
		}

		private void ShowPuzzle(PuzzleStatus puzzleStatus)
		{
			puzzle.SetActive(puzzleStatus != PuzzleStatus.NONE);
			puzzle_ok.SetActive(puzzleStatus == PuzzleStatus.FOUND);
		}

		/// <summary>
		/// Plain message mode: it shows the simple text and puts the bubble at the component's
		/// world position without the edge logic of SetPosition.
		/// </summary>
		public void Show(string str, Component component)
		{
			_simpleHolder.SetActive(true);
			_levelInfoHolder.SetActive(false);

			body.SetActive(true);
			simple_text.GetComponent<Text>().text = str;
			simple_text.SetActive(true);
			bubbleRectTransform.position = component.transform.position;
		}

		/// <summary>
		/// Hides all groups, then shows one by type: unmedaled mini games get only the first-time
		/// text, cards reuse the regular stat rows, and the others show their group. Counter1 fills
		/// a different counter row for each type. The mini-game name is shown in every case.
		/// </summary>
		private void ShowMiniGame(MapButton button)
		{
			_simpleHolder.SetActive(false);
			_levelInfoHolder.SetActive(true);
			_levelNumberHolder.SetActive(false);
			first_time_text.SetActive(false);
			full_info.ForEach(f => f.SetActive(false));
			_miniBattleshipsInfo.ForEach(f => f.SetActive(false));
			_miniShotingInfo.ForEach(f => f.SetActive(false));
			_miniTournamentInfo.ForEach(f => f.SetActive(false));
			_miniRaceInfo.ForEach(f => f.SetActive(false));

			if (button.Stats.Medal == 0)
			{
				first_time_text.SetActive(true);
			}
			else if (button.MiniGameType == MINIGAME_TYPE.MG_CARDS)
			{
				full_info.ForEach(f => f.SetActive(true));
				CompleteCount = button.Stats.CompleteCount;
				LastTime = (int)button.Stats.LastCompleteTime;
				BestTime = (int)button.Stats.BestCompleteTime;
				LastScore = button.Stats.LastScore;
				BestScore = button.Stats.BestScore;
			}
			else if (button.MiniGameType == MINIGAME_TYPE.MG_SHOOTING)
			{
				_miniShotingInfo.ForEach(f => f.SetActive(true));
				CompleteCount = button.Stats.CompleteCount;
				LastScore = button.Stats.LastScore;
				BestScore = button.Stats.BestScore;
				Bats = button.Stats.Counter1;
			}
			else if (button.MiniGameType == MINIGAME_TYPE.MG_BATTLESHIPS)
			{
				_miniBattleshipsInfo.ForEach(f => f.SetActive(true));
				CompleteCount = button.Stats.CompleteCount;
				LastScore = button.Stats.LastScore;
				BestScore = button.Stats.BestScore;
				Ships = button.Stats.Counter1;
			}
			else if (button.MiniGameType == MINIGAME_TYPE.MG_TOURNAMENT)
			{
				_miniTournamentInfo.ForEach(f => f.SetActive(true));
				CompleteCount = button.Stats.CompleteCount;
				LastScore = button.Stats.LastScore;
				BestScore = button.Stats.BestScore;
				Horses = button.Stats.Counter1;
			}
			else if (button.MiniGameType == MINIGAME_TYPE.MG_RACE)
			{
				_miniRaceInfo.ForEach(f => f.SetActive(true));
				CompleteCount = button.Stats.CompleteCount;
				LastScore = button.Stats.LastScore;
				BestScore = button.Stats.BestScore;
				RaceScore = button.Stats.Counter1;
			}

			_miniGameName.text = GameController.Instance.GetTextReplaceController().GetTextByKey(MapButton.MiniGameTypeToTransKey[button.MiniGameType]);
			_miniGameName.gameObject.SetActive(true);
			body.SetActive(true);
			button.ExecAfterDelay(() => SetPosition(button), 0);
		}

		/// <summary>
		/// Places the bubble at the button, then adds the map offset to get its position relative
		/// to the canvas centre. If the bubble's top plus a 75-unit margin would reach the top
		/// edge, the pivot moves to the top so the bubble hangs below the button, shifted down half
		/// a button height. Otherwise the pivot y is 0.1 and the bubble is shifted up.
		/// Horizontally, the pivot is 1 near the right edge and 0 near the left edge, with a
		/// 25-unit margin, else 0.5. With a half width of 540, a bubble width of 400 and a position
		/// of 400, 400 + 200 ≥ 540 gives pivot x 1.
		/// </summary>
		void SetPosition(Component button)
		{
			// Forces the rect to recompute before its width and height are read.
			bubbleRectTransform.ForceUpdateRectTransforms();
			float level_size = button.GetComponent<RectTransform>().rect.height;
			float bubble_height = bubbleRectTransform.rect.height;
			float bubble_width = bubbleRectTransform.rect.width;
			Vector2 pivot = new Vector2(0.0f, 0.0f);
			int bubble_offset = 75;

			bubbleRectTransform.position = button.transform.position;
			Vector2 currentBubblePos = bubbleRectTransform.anchoredPosition;
			float cameraY = mapRectTransform.anchoredPosition.y;
			float cameraX = mapRectTransform.anchoredPosition.x;

			if (currentBubblePos.y + cameraY + bubble_height + bubble_offset >= halfInterfaceSize.y)
			{
				pivot += new Vector2(0, 1.0f);
				currentBubblePos += new Vector2(0, -level_size / 2);
			}
			else
			{
				pivot += new Vector2(0, 0.1f);
				currentBubblePos += new Vector2(0, level_size / 2);
			}

			if (currentBubblePos.x + cameraX + bubble_width / 2 >= halfInterfaceSize.x)
				pivot += new Vector2(1.0f, 0);
			else if (currentBubblePos.x + cameraX - bubble_width / 2 - 25 <= -halfInterfaceSize.x)
				pivot += new Vector2(0, 0);
			else
				pivot += new Vector2(0.5f, 0);

			bubbleRectTransform.pivot = pivot;
			bubbleRectTransform.anchoredPosition = currentBubblePos;
		}

		/// <summary>
		/// Only deactivates the root; each Show call sets up its child groups again.
		/// </summary>
		public void hide()
		{
			body.SetActive(false);
		}
	}
}
