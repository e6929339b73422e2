/*
 * Drives the front-end scenes through a stepped engine and checks what each one shows and where it
 * leads: logo, loading, main menu, map, cartoons, bonuses, awards, characters, walkthrough text
 * and dialogue. Every test calls Begin first. Begin resets the engine, gives persistent data a new
 * temporary folder and registers the scenes. The profile is then seeded with Stats before a scene
 * is loaded. Load, RunTo, Engine.Step and Engine.Run advance frames and game time, while Click and
 * Press feed in UI and key input. Navigation is mostly checked through Scenes.NextScene, the scene
 * that was requested, rather than by finishing the switch.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class FrontEndTests
    {
        /// <summary>
        /// Read fresh on each access. During a switch it names the loading scene, which Job01
        /// asserts right after the key press.
        /// </summary>
        private static string Active => SceneManager.GetActiveScene().name;
        /// <summary>
        /// Goes through GameController.Instance on every access, so it follows whichever controller
        /// exists after a reset or a scene load.
        /// </summary>
        private static CSceneManager Scenes => GameController.Instance.GetSceneManager();
        private static IPlayerProfile Profile => GameController.Instance.Profile;

        // A fresh world with every scene registered; GameController comes with the first scene (or Stats).
        private static void Begin()
        {
            Engine.Reset();
            // Each test gets its own folder under the temp path, so files saved by one test stay
            // apart from another's. The Bonus test relies on this when it expects exactly one PNG.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "fe-" + Guid.NewGuid());
            // The flag is static and several scenes set it when they leave. It is cleared here so
            // that a menu loaded later does not start with the extras panel open.
            CMainMenuScene.OpenExtrasOnLoad = false;
            FrontEndScenes.RegisterAll();
        }

        // A finished level in the profile.
        private static void Stats(int level, int score = 1000) => FrontEndScenes.Game().Profile.SetLevelStats(level,
            new LevelStatistics(level) { Medal = 1, BestScore = score, CompleteCount = 2, LastCompleteTime = 125 });

        // Loads the scene and runs its Start.
        private static T Load<T>(string scene) where T : Object
        {
            // Unity only queues LoadScene, so frames must be stepped before the new scene's
            // objects exist to be found.
            SceneManager.LoadScene(scene);
            Engine.Step();
            Engine.Step();
            // Returns null when the scene has no T. With several, which one is returned is not
            // fixed.
            return Object.FindObjectOfType<T>();
        }

        // Steps until the scene is active and started.
        private static void RunTo(string scene)
        {
            // Capped at 300 frames, so a scene that never arrives fails the Assert below instead
            // of hanging the test.
            for (var i = 0; i < 300 && Active != scene; i++)
            {
                Engine.Step();
            }
            Assert.Equal(scene, Active);
            // One extra frame after activation, so the new scene's Start has run before the caller
            // inspects it.
            Engine.Step();
        }

        // A pointer click on an active UI object: its click handlers, then its button when interactable.
        private static void Click(string name)
        {
            // FindObjectsOfType skips inactive objects, so the button must be active. First throws
            // when no button has that name, which fails the test at this point.
            var button = Object.FindObjectsOfType<Button>().First(b => b.name == name);
            // Pointer-click handlers run even when the button is not interactable, the same as a
            // press on a disabled control. Only onClick below depends on interactable.
            foreach (var handler in button.GetComponents<IPointerClickHandler>())
            {
                handler.OnPointerClick(new PointerEventData());
            }
            // Follows Unity's rule that a non-interactable Button ignores clicks, so the Select
            // button before any choice is made does nothing here.
            if (button.interactable)
            {
                button.onClick.Invoke();
            }
        }

        /// <summary>
        /// Steps one frame so that code reading Input during that frame sees the key.
        /// </summary>
        private static void Press(KeyCode key)
        {
            Input.PressKey(key);
            Engine.Step();
        }

        /// <summary>
        /// The true argument includes inactive buttons, so levels in the hidden view (such as 46 or
        /// 101) can still be found. First throws when no button has that number.
        /// </summary>
        private static MapButton Level(MapSceneController map, int number) =>
            map.Map.GetComponentsInChildren<MapButton>(true).First(b => b.LevelNumber == number);

        private static bool Enabled(MapButton button) => button.GetComponent<Button>().interactable;

        /// <summary>
        /// Takes the first MapRoad under the view even if it is inactive. Only active Images
        /// beneath it are counted, so the result grows as road dots appear.
        /// </summary>
        private static int Dots(GameObject view) =>
            view.GetComponentInChildren<MapRoad>(true).GetComponentsInChildren<Image>().Length;

        /// <summary>
        /// Reads the Text on the named child of the hover bubble.
        /// </summary>
        private static string BubbleText(MapSceneController map, string name) =>
            map.Bubble.GetChildGameObject(name).GetComponent<Text>().text;

        [Fact]
        public void Job01_Logos_TheLogoFadesInAKeySkipsItThenTheMenuAfterTheScreenCheck()
        {
            Begin();
            // A non-default size, so the check after the key press shows it was replaced with 1440
            // by 720.
            Screen.SetResolution(1000, 500, false);
            var logo = Load<CLogoScene>("LogoScene");
            Assert.NotNull(GameController.Instance);
            Assert.NotNull(logo.mainImage.sprite);
            // One second in, the fade-in is only partway, with alpha between .3 and .8.
            Engine.Run(1f);
            Assert.InRange(logo.mainImage.color.a, .3f, .8f);

            // Space cuts the logo short. The switch passes through the loading scene, which holds
            // MainMenuScene as the next scene.
            Press(KeyCode.Space);
            Assert.Equal((CSceneManager.LoadingSceneName, "MainMenuScene"), (Active, Scenes.NextScene));
            Assert.Equal((1440, 720), (Screen.width, Screen.height));
            RunTo("MainMenuScene");
            Assert.NotNull(Object.FindObjectOfType<CLogoChange>().GetComponent<Image>().sprite);
        }

        [Fact]
        public void Job02_Loading_TheBarFillsAndTheSceneIsActivatedOnlyWhenItIsFull()
        {
            Begin();
            FrontEndScenes.Game();
            // timeScale is zeroed here so that the assertion below can show the loading scene puts
            // it back to 1.
            Time.timeScale = 0;
            Scenes.MoveToScene("MainMenuScene", false);
            var loading = Load<CLoadingScene>(CSceneManager.LoadingSceneName);
            var bar = loading.ProgressBar;
            Assert.Equal(1f, Time.timeScale);
            // The bar's first child starts inactive, and the image holder starts with exactly one
            // Image.
            Assert.False(bar.transform.GetChild(0).gameObject.activeSelf);
            Assert.Single(loading.ImageHolder.GetComponentsInChildren<Image>());

            var waitedWhileLoaded = false;
            // Runs until the loading scene hands over. On every frame the bar must still be below
            // full, and the 300 cap stops a switch that never happens.
            for (var i = 0; Active == CSceneManager.LoadingSceneName; i++)
            {
                Assert.True(i < 300 && bar.fillAmount < 1);
                // Records that load progress reached 1 on at least one frame while the loading
                // scene was still active. This shows activation waits for the bar, not just for
                // loading.
                waitedWhileLoaded |= Scenes.GetLoadProgress() == 1;
                Engine.Step();
            }
            Assert.True(waitedWhileLoaded);
            // After the handover the bar is full, and the menu reports level number 0.
            Assert.Equal(("MainMenuScene", 1f, 0), (Active, bar.fillAmount, GameController.Instance.CurrentLevelNumber));
        }

        [Fact]
        public void Job03_MainMenu_ButtonsLeadToTheirScenesAndTheExtrasPanelOpensOnReturn()
        {
            Begin();
            // Medals on levels 2 and 45. The medal on 45 is what lets mapCE lead to the map below,
            // as the BonusChapterButton test shows.
            Stats(2);
            Stats(45);
            var menu = Load<CMainMenuScene>("MainMenuScene");
            Assert.False(menu.ExtrasPanel.gameObject.activeSelf);
            Click("extras");
            Assert.True(menu.ExtrasPanel.IsCurrent);
            // Each extras button only sets NextScene and leaves the collector-view flag false.
            foreach (var (button, scene) in new[] { ("cartoons", "AllCartoon"), ("collectors", "CollectorsContent"), ("map", "MapScene") })
            {
                Click(button);
                Assert.Equal((scene, false), (Scenes.NextScene, Scenes.MapSceneCeViewFlag));
            }
            Click("quit");
            Assert.True(Application.IsQuitting);

            // mapCE asks for the map with the collector-view flag set. The map then shows the CE
            // content without the collector tutorial.
            Click("mapCE");
            Assert.Equal(("MapScene", true), (Scenes.NextScene, Scenes.MapSceneCeViewFlag));
            RunTo("MapScene");
            var map = Object.FindObjectOfType<MapSceneController>();
            Assert.Equal((true, false, false), (map.ContentCE.activeSelf, map.ContentSE.activeSelf, map.CollectLevelsTutor.activeSelf));

            // Moving to the menu with true reopens the extras panel on load, and Escape then
            // closes it.
            Scenes.MoveToScene("MainMenuScene", true);
            RunTo("MainMenuScene");
            menu = Object.FindObjectOfType<CMainMenuScene>();
            Assert.True(menu.ExtrasPanel.IsCurrent);
            Press(KeyCode.Escape);
            Assert.False(menu.ExtrasPanel.gameObject.activeSelf);
        }

        [Fact]
        public void Job04_Map_AMedalUnlocksTheNextLevelTheRoadLeadsToItAndLevelsArePlayed()
        {
            Begin();
            // One medal on level 1 opens level 2 but not collector level 101. The standard counter
            // reads "1/2", and the collector counter stays hidden.
            Stats(1);
            var map = Load<MapSceneController>("MapScene");
            var (first, second) = (Level(map, 1), Level(map, 2));
            Assert.Equal((true, true, false), (Enabled(first), Enabled(second), Enabled(Level(map, 101))));
            Assert.Equal(("1/2", true, false), (map.CompleteSeText.text, map.CompleteSeText.gameObject.activeSelf, map.CompleteCeText.gameObject.activeSelf));
            // The finger marks the next level to play and takes that level's selection sprite.
            Assert.Equal(second.transform.position, map.Finger.transform.position);
            Assert.Same(second.SelectionSprite, map.Finger.GetComponent<Image>().sprite);
            Assert.False(map.SwitchViewButton.interactable);
            Assert.Equal("Collector's levels", map.SwitchViewButton.GetComponentInChildren<Text>().text);
            // The road starts with one dot and shows five after about 2.1 seconds.
            Assert.Equal(1, Dots(map.ContentSE));
            Engine.Run(2.1f);
            Assert.Equal(5, Dots(map.ContentSE));

            // The bubble uses Stats' values. CompleteCount 2 shows as "2". LastCompleteTime 125
            // shows as "2:05", which is 2 minutes 5 seconds. BestScore shows as "1000".
            first.OnPointerEnter();
            Engine.Step();
            Assert.True(map.Bubble.activeSelf);
            Assert.Equal(("Level 1", "2", "2:05", "1000"), (BubbleText(map, "level_text"), BubbleText(map, "complete_count"),
                BubbleText(map, "time_value"), BubbleText(map, "best_total_value")));
            first.OnPointerExit();
            Assert.False(map.Bubble.activeSelf);

            // Play starts the finger's level, so the next scene is Level2 and the current level is
            // 2.
            Click("play");
            Assert.Equal(("Level2", 2), (Scenes.NextScene, GameController.Instance.CurrentLevelNumber));
            // Level 1 goes through Cartoon1 first. LevelAfterCartoon is set to 1, and
            // last_loaded_level is saved as 1.
            Click("level 1");
            Assert.Equal(("Cartoon1", 1, 1), (Scenes.NextScene, Scenes.LevelAfterCartoon, Profile.GetIntParam("last_loaded_level")));
        }

        [Fact]
        public void Job05_Cartoon_FramesShowTextAndBubblesInTimeThenTheLevelAfterIt()
        {
            Begin();
            // Set before the load, so the cartoon has a level to continue to.
            FrontEndScenes.Game().GetSceneManager().LevelAfterCartoon = 1;
            var cartoon = Load<CCartoonScene>("Cartoon1");
            RectTransform Bubble() => cartoon.CartoonTransform.GetComponentsInChildren<RectTransform>().Single(t => t.name.StartsWith("bubble"));
            Assert.Equal("Long ago, a road ran through the kingdom.", cartoon.Text.text);
            Assert.Equal(new Vector2(200, 300), Bubble().anchoredPosition);
            // After 3.1 seconds the second frame is showing, and its bubble has moved from (200,
            // 300) to (600, 300).
            Engine.Run(3.1f);
            Assert.Equal("Then the storm came.", cartoon.Text.text);
            Assert.Equal(new Vector2(600, 300), Bubble().anchoredPosition);

            // A skip click and Escape in the same frame move on once.
            Input.PressKey(KeyCode.Escape);
            cartoon.Skip();
            Engine.Step();
            // Only one move happens: the next scene is Level1 and the current level is 1.
            Assert.Equal(("Level1", 1), (Scenes.NextScene, GameController.Instance.CurrentLevelNumber));
        }

        [Fact]
        public void Job06_Bonus_PendingChoicesAreConfirmedOnceActivatedAndChained()
        {
            Begin();
            // A best score of 30000 against a 10000 target fills the bar to 1.
            Stats(1, 30000);
            var scene = Load<BonusScene>("BonusScene");
            var panel = scene.BonusSelectPanel;
            Assert.True(panel.IsCurrent);
            Assert.Equal(("30000/10000", 1f), (scene.ProgressBatText.text, scene.ProgressBar.fillAmount));
            // No bonus has been taken yet, so no BonusItem exists and Select stays disabled.
            Assert.Empty(Object.FindObjectsOfType<BonusItem>());
            Assert.False(panel.SelectButton.interactable);

            // Picking a choice shows its description and enables Select.
            Click("choice0");
            Assert.Equal(("Workers move faster", true), (panel.Description.text, panel.SelectButton.interactable));
            Click("confirm");
            // Clicking confirm and then calling ConfirmSelection directly still leaves BonusLevel
            // at 1, so a pending choice is confirmed only once.
            panel.ConfirmSelection();
            Assert.Equal((1, true), (Profile.BonusLevel, Profile.IsBonusActive(BonusTypes.WORKER_SPEED)));
            var item = Object.FindObjectsOfType<BonusItem>().Single();
            Assert.Equal("WORKER_SPEED 1", item.name);
            // The activation effect is shown and turns off again after about 2.1 seconds.
            Assert.True(scene.BonusActivationEffect.activeSelf);
            Engine.Run(2.1f);
            Assert.False(scene.BonusActivationEffect.activeSelf);

            // The panel stays current because the score is enough for another pick. This chains a
            // second choice in the same visit.
            Assert.True(panel.IsCurrent);
            Click("choice1");
            Click("confirm");
            Assert.Equal((2, true), (Profile.BonusLevel, Profile.IsBonusActive(BonusTypes.SUCCUBUS_PAUSE)));
            Engine.Run(2.1f);
            Assert.False(panel.gameObject.activeSelf);
            // After the second bonus the target rises to 60000, so 30000 of 60000 fills half the
            // bar, and the panel closes.
            Assert.Equal(("30000/60000", .5f), (scene.ProgressBatText.text, scene.ProgressBar.fillAmount));
        }

        [Fact]
        public void Job07_Awards_ACompletedAwardIsShownOnceAndTheAwardSceneShowsItsIconAndTooltip()
        {
            Begin();
            var awards = FrontEndScenes.Game().GetAwardsController();
            var panel = Object.FindObjectsOfType<AwardPanel>(true).Single();
            // Nine kills are not enough. The tenth completes the award and opens the panel.
            awards.AddAwardCollectableProgress(AwardCollectableType.KILL_X_WOLFS, 9);
            Assert.False(panel.gameObject.activeSelf);
            awards.AddAwardCollectableProgress(AwardCollectableType.KILL_X_WOLFS);
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal(("Wolf Hunter", "Drive off 10 wolves."), (panel.NameText.text, panel.DescriptionText.text));
            // An eleventh kill does not show the panel again. After 7 seconds it is hidden, while
            // the count still rises to 11.
            awards.AddAwardCollectableProgress(AwardCollectableType.KILL_X_WOLFS);
            Engine.Run(7f);
            Assert.False(panel.gameObject.activeSelf);
            Assert.Equal(11, Profile.GetCollectable(AwardCollectableType.KILL_X_WOLFS));

            // Only a completed award's slot shows its award sprite, so the boar slot differs.
            var scene = Load<AwardScene>("AwardScene");
            Sprite Icon(string slot) => scene.transform.Find(slot + "/icon").GetComponent<Image>().sprite;
            Assert.Same(awards.GetAwardInfo(AwardType.KILL_X_WOLFS).AwardSprite, Icon("KILL_X_WOLFS"));
            Assert.NotSame(awards.GetAwardInfo(AwardType.KILL_X_BOARS).AwardSprite, Icon("KILL_X_BOARS"));
            var slot = scene.transform.Find("KILL_X_WOLFS").GetComponent<PointerInterface>();
            var hint = scene.transform.Find("hint");
            // Hovering a slot shows the hint with the award's name and description. Leaving hides
            // it.
            slot.OnPointerEnter();
            Engine.Step();
            Assert.True(hint.gameObject.activeSelf);
            Assert.Equal(("Wolf Hunter", "Drive off 10 wolves."), (hint.Find("title").GetComponent<Text>().text, hint.Find("text").GetComponent<Text>().text));
            slot.OnPointerExit();
            Assert.False(hint.gameObject.activeSelf);

            // Escape returns to the menu with the extras panel set to open.
            Press(KeyCode.Escape);
            Assert.Equal(("MainMenuScene", true), (Scenes.NextScene, CMainMenuScene.OpenExtrasOnLoad));
        }

        [Fact]
        public void Job08_Characters_EachButtonShowsItsDescriptionAndEscapeReturnsToTheMenu()
        {
            Begin();
            var scene = Load<CharactersScene>("CharactersScene");
            foreach (var (name, text) in new[] { ("hero", "Fights off the enemies on the road."), ("worker", "Clears roads and gathers resources.") })
            {
                // Invokes onClick directly, bypassing Click's handlers and its interactable check.
                Object.FindObjectsOfType<CharacterItemHolder>().First(h => h.name == name).transform.Find("button").GetComponent<Button>().onClick.Invoke();
                Assert.Equal(text, scene.CharacterOverviewText.text);
            }
            Assert.True(scene.CharacterOverviewPanel.IsCurrent);
            Press(KeyCode.Escape);
            // The first Escape only closes the overview panel and requests no scene. The second
            // returns to the menu.
            Assert.Equal((false, null), (scene.CharacterOverviewPanel.gameObject.activeSelf, Scenes.NextScene));
            Press(KeyCode.Escape);
            Assert.Equal(("MainMenuScene", true), (Scenes.NextScene, CMainMenuScene.OpenExtrasOnLoad));
        }

        [Fact]
        public void Job09_Walkthrough_TheLevelsObjectivesAndGuideStringsMakeItsText()
        {
            Begin();
            // Load<Text> returns a Text found in the scene, here the walkthrough body.
            var text = Load<Text>("CollectorsContent");
            // The empty entries come from blank lines between the sections. The final "" comes
            // from a trailing newline.
            Assert.Equal(new[] { "Level 1", "", "Goals:", " - Collect 10 food", "", "Advice:", "Clear the road first.", "",
                "Hint:", "Click a pile to send a worker.", "", "Strategy:", "1) Collect the food.", "2) Repair the bridge.", "" },
                text.text.Split(Environment.NewLine));
            Assert.NotNull(text.transform.parent.Find("wallpaper").GetComponent<Image>().sprite);
        }

        [Fact]
        public void Job10_Dialogue_PausesShowsLinesSideBySideCutsLongOnesAndTheYesNoPanelAnswers()
        {
            Begin();
            var dialog = FrontEndScenes.Dialog();
            var panel = dialog.transform.GetChild(0);
            var (left, right) = (panel.Find("left"), panel.Find("right"));
            string Said(Transform side) => side.Find("text").GetComponent<Text>().text;
            var faces = new[] { FrontEndScenes.Blank(), FrontEndScenes.Blank() };
            Assert.False(panel.gameObject.activeSelf);
            // Starting a dialogue pauses the game with timeScale 0 and shows the first line on the
            // left with its face.
            dialog.MainStart(faces, "Dialog1_", true);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal((true, false, "We must clear the road!"), (left.gameObject.activeSelf, right.gameObject.activeSelf, Said(left)));
            Assert.Same(faces[0], left.Find("character").GetComponent<Image>().sprite);

            // Each Next swaps the speaking side, so the second line appears on the right.
            dialog.Next();
            Assert.Equal((false, true), (left.gameObject.activeSelf, right.gameObject.activeSelf));
            Assert.Equal("Then let us start at once, before the storm comes back over the hills and washes the old road away again.", Said(right));
            dialog.Next();
            // The long second line is cut. Its remainder comes on the following Next, starting
            // with the space where the cut was made.
            Assert.Equal(" Send the workers to the piles first, then build the farm by the river.", Said(right));
            dialog.Next();
            // Next after the last part hides the panel and restores timeScale to 1. Skip does the
            // same at once.
            Assert.Equal((false, 1f), (panel.gameObject.activeSelf, Time.timeScale));
            dialog.MainStart(faces, "Dialog1_", true);
            dialog.Skip();
            Assert.Equal((false, 1f), (panel.gameObject.activeSelf, Time.timeScale));

            var exit = FrontEndScenes.ExitPanel();
            exit.Open();
            Assert.Equal("Leave the level?", exit.GetComponentInChildren<Text>().text);
            // "no" closes the panel without navigating. "yes" closes it and requests MapScene.
            Click("no");
            Assert.Equal((false, null), (exit.gameObject.activeSelf, Scenes.NextScene));
            exit.Open();
            Click("yes");
            Assert.Equal((false, "MapScene"), (exit.gameObject.activeSelf, Scenes.NextScene));
        }

        [Fact]
        public void Logo_WithoutAKeyFadesInAndOutOverItsTimeThenLeaves()
        {
            Begin();
            var logo = Load<CLogoScene>("LogoScene");
            // With no key pressed, alpha is full by 2.5 seconds. By 4 seconds it is fading out,
            // between .3 and .7, and the scene is still the logo. About 0.6 seconds later the menu
            // is requested.
            Engine.Run(2.5f);
            Assert.True(logo.mainImage.color.a >= 1);
            Engine.Run(1.5f);
            Assert.InRange(logo.mainImage.color.a, .3f, .7f);
            Assert.Equal("LogoScene", Active);
            Engine.Run(.6f);
            Assert.Equal("MainMenuScene", Scenes.NextScene);
        }

        [Fact]
        public void Map_WithoutMedalsOnlyTheFirstLevelIsOpenCentredAndGrowsInOnce()
        {
            Begin();
            var map = Load<MapSceneController>("MapScene");
            var first = Level(map, 1);
            Assert.Equal((true, false), (Enabled(first), Enabled(Level(map, 2))));
            Assert.Equal(0, Dots(map.ContentSE));
            // With no medals the map view is placed at (400, 0).
            Assert.Equal(new Vector2(400, 0), map.MoveRect.anchoredPosition);
            // The first level starts at zero scale and reaches full scale within 1.6 seconds.
            Assert.Equal(Vector3.zero, first.transform.localScale);
            // Hovering a locked level shows no bubble. A level never completed shows the
            // first-time text instead of its stats.
            Level(map, 2).OnPointerEnter();
            Assert.False(map.Bubble.activeSelf);
            first.OnPointerEnter();
            Assert.Equal((true, false), (map.Bubble.GetChildGameObject("first_time_text").activeSelf, map.Bubble.GetChildGameObject("complete_holder").activeSelf));
            Engine.Run(1.6f);
            Assert.Equal(Vector3.one, first.transform.localScale);

            // On a reload the first level is already at full scale, so the grow-in happens once.
            map = Load<MapSceneController>("MapScene");
            Assert.Equal(Vector3.one, Level(map, 1).transform.localScale);
        }

        [Fact]
        public void Map_TheLastStandardMedalOpensTheCollectorViewWithItsTutorialOnceThenTheViewOfTheLastLevelPlayed()
        {
            Begin();
            // Medals on 1 and 2 finish the standard levels, so the map opens in the collector
            // view. The tutorial is shown, level 46 is open, and the collector counter reads
            // "0/1".
            Stats(1);
            Stats(2);
            var map = Load<MapSceneController>("MapScene");
            var collector = Level(map, 46);
            Assert.Equal((true, true, false), (map.CollectLevelsTutor.activeSelf, map.ContentCE.activeSelf, map.ContentSE.activeSelf));
            Assert.Equal(("0/1", true), (map.CompleteCeText.text, map.CompleteCeText.gameObject.activeSelf));
            Assert.Equal((true, collector.SelectionSprite), (Enabled(collector), map.Finger.GetComponent<Image>().sprite));
            Assert.Equal((true, "Standard levels"), (map.SwitchViewButton.interactable, map.SwitchViewButton.GetComponentInChildren<Text>().text));
            // Closing the tutorial stores collector_tutor_disabled in the profile.
            Click("close");
            Assert.Equal((false, true), (map.CollectLevelsTutor.activeSelf, Profile.HasFlag("collector_tutor_disabled")));

            // Switching back shows the full road of five dots at once, with the finger on level 2.
            Click("switch");
            Assert.True(map.ContentSE.activeSelf);
            Assert.Equal((5, Level(map, 2).SelectionSprite), (Dots(map.ContentSE), map.Finger.GetComponent<Image>().sprite));
            Click("switch");
            // Play in the collector view starts Level46 and saves it as the last loaded level.
            Click("play");
            Assert.Equal(("Level46", 46), (Scenes.NextScene, Profile.GetIntParam("last_loaded_level")));

            // On a reload the tutorial stays hidden, and the collector view is kept because the
            // last level played was 46.
            map = Load<MapSceneController>("MapScene");
            Assert.Equal((false, true), (map.CollectLevelsTutor.activeSelf, map.ContentCE.activeSelf));
        }

        [Fact]
        public void Cartoon_ASkippedFrameRunsItsWholeTimeAndEscapeInAllCartoonsReturnsToTheExtras()
        {
            Begin();
            var cartoon = Load<CCartoonScene>("AllCartoon");
            Engine.Run(1f);
            // A skip one second in does not cut the frame short. At 3.5 seconds the second frame
            // is showing and nothing has been requested.
            cartoon.Skip();
            Engine.Run(2.5f);
            Assert.Equal(("Then the storm came.", null), (cartoon.Text.text, Scenes.NextScene));
            // In AllCartoon, Escape returns to the menu with extras instead of going to a level.
            Press(KeyCode.Escape);
            Assert.Equal(("MainMenuScene", true), (Scenes.NextScene, CMainMenuScene.OpenExtrasOnLoad));
        }

        [Fact]
        public void Bonus_HoverShowsAHintAScreenshotIsSavedWithItsMessageAndTheCheatGivesScore()
        {
            Begin();
            // An active HERO_SPEED bonus gives the scene two items named as asserted. With no
            // score, the bar reads "0/30000" and the select panel stays closed.
            FrontEndScenes.Game().Profile.ActivateBonus(BonusTypes.HERO_SPEED);
            var scene = Load<BonusScene>("BonusScene");
            var items = Object.FindObjectsOfType<BonusItem>();
            Assert.Equal(new[] { "HERO_SPEED 1", "HERO_SPEED 2" }, items.Select(i => i.name));
            Assert.Equal(("0/30000", false), (scene.ProgressBatText.text, scene.BonusSelectPanel.gameObject.activeSelf));
            // Hover turns on the item's glow and places the hint at the item's hint_pos child.
            items[0].OnPointerEnter();
            Assert.Equal((true, true, "Heroes move faster"), (items[0].GlowImage.enabled, scene.BonusHint.activeSelf, scene.BonusHint.GetComponentInChildren<Text>().text));
            Assert.Equal(items[0].transform.Find("hint_pos").position, scene.BonusHint.transform.position);
            items[0].OnPointerExit();
            Assert.Equal((false, false), (items[0].GlowImage.enabled, scene.BonusHint.activeSelf));

            // The screenshot button hides while the capture runs. Two frames later exactly one PNG
            // is in ImagesSavePath, and the button is shown again with the saved path in the
            // message.
            Click("screenshot");
            Assert.False(scene.ScreenshotButton.gameObject.activeSelf);
            Engine.Step();
            Engine.Step();
            var file = Directory.GetFiles(GameController.Instance.ImagesSavePath, "*.png").Single();
            // Checks that the saved file begins with the expected four-byte header, read
            // big-endian.
            Assert.Equal(0x89504E47u, System.Buffers.Binary.BinaryPrimitives.ReadUInt32BigEndian(File.ReadAllBytes(file)));
            Assert.Equal(("Screenshot saved to " + file, true, true), (scene.ScreenshotText.text, scene.ScreenshotText.gameObject.activeSelf, scene.ScreenshotButton.gameObject.activeSelf));

            // KeypadEnter alone requests nothing. The cheat method reloads BonusScene with the
            // select panel current.
            Press(KeyCode.KeypadEnter);
            Assert.Null(Scenes.NextScene);
            scene.NumPadEnterCheat();
            Engine.Step();
            RunTo("BonusScene");
            Assert.True(Object.FindObjectOfType<BonusScene>().BonusSelectPanel.IsCurrent);
        }

        [Fact]
        public void BonusChapterButton_IsLockedWithARequirementsTooltipUntilLevel45HasAMedal()
        {
            Begin();
            Load<CMainMenuScene>("MainMenuScene");
            var tooltip = Object.FindObjectOfType<BonusChapterButton>().BonusChapterRequirementsTooltip;
            // Without a medal on level 45, mapCE shows the requirements tooltip, requests nothing,
            // and hides the tooltip within about 3.1 seconds.
            Click("mapCE");
            Assert.Equal((true, null), (tooltip.activeSelf, Scenes.NextScene));
            Engine.Run(3.1f);
            Assert.False(tooltip.activeSelf);

            // With the medal, a reloaded menu's mapCE goes to the map and leaves the tooltip
            // hidden.
            Stats(45);
            Load<CMainMenuScene>("MainMenuScene");
            Click("mapCE");
            Assert.Equal("MapScene", Scenes.NextScene);
            Assert.False(Object.FindObjectOfType<BonusChapterButton>().BonusChapterRequirementsTooltip.activeSelf);
        }

        [Fact]
        public void Awards_CompletedTogetherAreShownOneAfterTheOtherAndANewOneAfterwardsStillShows()
        {
            Begin();
            var awards = FrontEndScenes.Game().GetAwardsController();
            var panel = Object.FindObjectsOfType<AwardPanel>(true).Single();
            // Two awards completed in the same frame are queued. The first is shown now, and the
            // second is shown after about 6.2 seconds.
            awards.SetAwardCompleted(AwardType.PUMPKIN_COACH);
            awards.AddAwardCollectableProgress(AwardCollectableType.ESCORT_X_CARAVANS, 3);
            Assert.Equal("Pumpkin Coach", panel.NameText.text);
            Engine.Run(6.2f);
            Assert.Equal((true, "Escort"), (panel.gameObject.activeSelf, panel.NameText.text));
            Engine.Run(6.2f);
            // Completing an award that is already completed shows nothing once the queue is empty.
            awards.SetAwardCompleted(AwardType.PUMPKIN_COACH);
            Assert.False(panel.gameObject.activeSelf);

            // An award completed later still opens the panel at once.
            awards.AddAwardCollectableProgress(AwardCollectableType.ROB_X_CARAVANS, 3);
            Assert.Equal((true, "Robber"), (panel.gameObject.activeSelf, panel.NameText.text));
        }
    }
}
