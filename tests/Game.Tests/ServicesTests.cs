using System;
using System.IO;
using Example;
using game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ServicesTests
    {
        /// <summary>
        /// Resets the engine and gives each game its own persistence folder, a fresh temp folder
        /// unless a path is passed, so a new controller starts with no saved profile.
        /// </summary>
        private static GameController StartGame(string dataPath = null)
        {
            Engine.Reset();
            Application.persistentDataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "h6-" + Guid.NewGuid());
            return new GameObject("GameController").AddComponent<GameController>();
        }

        [Fact]
        public void ProfileIsSavedAndLoadedAgain()
        {
            // Both controllers use this one folder, so the second can only see these values if the
            // first one saved them there.
            var dataPath = Path.Combine(Path.GetTempPath(), "h6-" + Guid.NewGuid());
            var profile = StartGame(dataPath).Profile;
            profile.SetFlag("collector_tutor_disabled");
            profile.SetIntParam("last_loaded_level", 12);
            profile.SetLevelStats(12, new LevelStatistics(12) { BestScore = 700, Medal = 2, BestCompleteTime = 95.5f });
            // Collectables add up rather than replace, so the 2 and 1 must load back as 3.
            profile.AddCollectable(AwardCollectableType.KILL_X_WOLFS, 2);
            profile.AddCollectable(AwardCollectableType.KILL_X_WOLFS, 1);
            profile.SetAwardCompleted(AwardType.PUMPKIN_COACH);
            profile.IsHintsEnabled = false;

            // A second start on the same folder reloads the profile that the first game wrote.
            var loaded = StartGame(dataPath).Profile;

            Assert.True(loaded.HasFlag("collector_tutor_disabled"));
            // A flag, level or award that was never set should load with its default: false, medal
            // 0 or not completed.
            Assert.False(loaded.HasFlag("level12_first_time"));
            Assert.Equal(12, loaded.GetIntParam("last_loaded_level"));
            var stats = loaded.GetLevelStats(12);
            Assert.Equal((700, 2, 95.5f), (stats.BestScore, stats.Medal, stats.BestCompleteTime));
            Assert.Equal(0, loaded.GetLevelStats(13).Medal);
            Assert.Equal(3, loaded.GetCollectable(AwardCollectableType.KILL_X_WOLFS));
            Assert.True(loaded.IsAwardCompleted(AwardType.PUMPKIN_COACH));
            Assert.False(loaded.IsAwardCompleted(AwardType.KILL_X_WOLFS));
            Assert.False(loaded.IsHintsEnabled);
        }

        [Fact]
        public void TextTakesItsParameterAndAMissingKeyComesBackAsItself()
        {
            var texts = StartGame().GetTextReplaceController();

            // The parameter must appear in the text, and no "#p" marker may be left behind after
            // it is filled in.
            var message = texts.GetTextWithParameter("saveScreenshot", "C:/shots/a.png");
            Assert.Contains("C:/shots/a.png", message);
            Assert.DoesNotContain("#p", message);
            Assert.Contains("7", texts.GetLevelNameText(7));
            // A key with no text comes back unchanged, whether or not a parameter is given.
            Assert.Equal("no_such_key", texts.GetTextByKey("no_such_key"));
            Assert.Equal("no_such_key", texts.GetTextWithParameter("no_such_key", 5));
            // Only the four "guide_1_" keys match, returned in order from guide_1_1 to guide_1_4.
            var guide = texts.GetStringsContains("guide_1_");
            Assert.Equal(4, guide.Count);
            Assert.Equal(texts.GetTextByKey("guide_1_1"), guide[0]);
            Assert.Equal(texts.GetTextByKey("guide_1_4"), guide[3]);
        }

        [Fact]
        public void LevelIsLoadedThroughTheLoadingScene()
        {
            var gameController = StartGame();
            Image bar = null;
            // Building the loading scene keeps its progress bar, so the loop below can read how
            // far it is filled.
            SceneManager.RegisterScene(CSceneManager.LoadingSceneName, () => bar = FrontEndScenes.Loading().ProgressBar);
            var levelBuilt = false;
            SceneManager.RegisterScene("Level3", () => levelBuilt = true);

            gameController.GetSceneManager().LoadLevel(3);
            // One step is enough to switch to the loading scene, with Level3 stored as the scene
            // to load next.
            Engine.Step();
            Assert.Equal(CSceneManager.LoadingSceneName, SceneManager.GetActiveScene().name);
            Assert.Equal("Level3", gameController.GetSceneManager().NextScene);

            var barWasPartlyFilled = false;
            // The test steps at most 300 times and stops once Level3 is built, noting whether the
            // bar was ever seen strictly between 0 and 1.
            for (var i = 0; i < 300 && !levelBuilt; i++)
            {
                barWasPartlyFilled |= bar.fillAmount > 0 && bar.fillAmount < 1;
                Engine.Step();
            }

            Assert.True(levelBuilt);
            Assert.Equal("Level3", SceneManager.GetActiveScene().name);
            Assert.True(barWasPartlyFilled);
            Assert.Equal(1f, bar.fillAmount);
            // The same controller is still the instance after the scene change, and it now holds
            // level 3.
            Assert.Same(gameController, GameController.Instance);
            Assert.Equal(3, gameController.CurrentLevelNumber);
        }

        [Fact]
        public void BonusIsPendingAtTheScoreLevelAndNotBelowIt()
        {
            var gameController = StartGame();
            var profile = gameController.Profile;
            var levels = gameController.GetProfileManager().ScorePointsLevels;

            // A best score of levels[0] - 1 is one point short of the first score level, so no
            // bonus is pending yet.
            profile.SetLevelStats(1, new LevelStatistics(1) { BestScore = levels[0] - 1 });
            Assert.False(profile.HasPendingBonus());

            // Adding 1 point makes the total exactly levels[0], and reaching the level exactly is
            // enough for a bonus.
            profile.SetLevelStats(2, new LevelStatistics(2) { BestScore = 1 });
            Assert.Equal(levels[0], profile.TotalScore);
            Assert.True(profile.HasPendingBonus());

            // Activating the bonus uses up the pending one and raises BonusLevel from 0 to 1.
            profile.ActivateBonus(BonusTypes.WORKER_SPEED);
            Assert.Equal(1, profile.BonusLevel);
            Assert.True(profile.IsBonusActive(BonusTypes.WORKER_SPEED));
            Assert.False(profile.HasPendingBonus());
        }
    }
}
