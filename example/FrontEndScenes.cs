/*
 * Builds each front-end scene in code as a tree of UI nodes with components, wired fields and
 * button listeners, and RegisterAll maps scene names to these builders. Nearly every builder first
 * calls Game, which reuses the existing GameController or creates one with its award panel, so
 * scenes and the Level1 build share one controller. Most roots are made inactive and are switched
 * on only after their children and fields are set. Private fields are filled through reflection by
 * Set. Buttons are made by AddButton, which also gives each one a "label" text.
 */
using System.Reflection;
using game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The front end's scenes as the editor's scenes would hold them: objects, components, fields and blank art.
    /// Each builder creates GameController first when there is none.
    /// </summary>
    public static class FrontEndScenes
    {
        /// <summary>
        /// Registers every scene the game loads by name.
        /// </summary>
        public static void RegisterAll()
        {
            // Each name is bound to a builder lambda, so a scene is built fresh whenever
            // SceneManager loads that name.
            SceneManager.RegisterScene("LogoScene", () => Logo());
            SceneManager.RegisterScene(CSceneManager.LoadingSceneName, () => Loading());
            SceneManager.RegisterScene("MainMenuScene", () => MainMenu());
            SceneManager.RegisterScene(CSceneManager.MapSceneName, () => Map());
            SceneManager.RegisterScene("AllCartoon", () => Cartoon());
            // "AllCartoon" and "Cartoon1" build the same cartoon scene.
            SceneManager.RegisterScene("Cartoon1", () => Cartoon());
            SceneManager.RegisterScene("CollectorsContent", () => Collectors());
            SceneManager.RegisterScene("AwardScene", () => Awards());
            SceneManager.RegisterScene("CharactersScene", () => Characters());
            SceneManager.RegisterScene("BonusScene", () => Bonus());
            // Game runs before LevelScene.Build, so the level's own "create a controller when
            // none" check finds this award-equipped controller and makes no bare one.
            SceneManager.RegisterScene("Level1", () =>
            {
                Game();
                LevelScene.Build();
            });
        }

        /// <summary>
        /// The GameController, made when there is none: its CAwardsController has the award panel, every award
        /// a blank sprite.
        /// </summary>
        public static GameController Game()
        {
            // Because of this early return, every builder can call Game freely: only the first
            // call builds anything.
            if (GameController.Instance != null)
            {
                return GameController.Instance;
            }
            var go = new GameObject("GameController");
            // The object is kept inactive while CAwardsController is added and its private
            // _awardPanel is set, and it is switched on only at the end.
            go.SetActive(false);
            var game = go.AddComponent<GameController>();
            var awards = go.AddComponent<CAwardsController>();
            // The award panel starts inactive under the controller, and its name, description and
            // icon are wired before the panel is stored.
            var panel = Ui<AwardPanel>("AwardPanel", go, false);
            panel.NameText = Ui<Text>("name", panel.gameObject);
            panel.DescriptionText = Ui<Text>("description", panel.gameObject);
            panel.Icon = Ui<Image>("icon", panel.gameObject);
            Set(awards, "_awardPanel", panel);
            go.SetActive(true);
            // This runs after activation, and each award gets its own new 4x4 blank sprite,
            // because every Blank call creates a new texture.
            game.AwardsConfig.ForEach(a => a.AwardSprite = Blank());
            return game;
        }

        public static CLogoScene Logo()
        {
            Game();
            // A null parent makes this a scene root; unlike most roots it is created active and
            // gets its image afterwards.
            var logo = Ui<CLogoScene>("LogoScene", null);
            logo.mainImage = Ui<Image>("logo", logo.gameObject);
            return logo;
        }

        public static CLoadingScene Loading()
        {
            Game();
            // The root stays inactive until the bar, glow, hint and image holder exist.
            var root = Node("LoadingScene", null, false);
            var loading = root.AddComponent<CLoadingScene>();
            loading.ProgressBar = Ui<Image>("bar", root);
            // The glow is only a child of the bar and is not stored in any field.
            Node("glow", loading.ProgressBar.gameObject);
            loading.HintText = Ui<Text>("hint", root);
            loading.ImageHolder = Node("images", root);
            // The one picture under the holder is inactive and carries a blank sprite.
            Ui<Image>("picture", loading.ImageHolder, false).sprite = Blank();
            root.SetActive(true);
            return loading;
        }

        /// <summary>
        /// Buttons "map", "mapCE" (locked by its BonusChapterButton), "extras", "quit"; the extras panel holds
        /// "cartoons", "collectors", "awards", "characters", "bonus".
        /// </summary>
        public static CMainMenuScene MainMenu()
        {
            // The scene manager is captured here for the awards, characters and bonus lambdas
            // below.
            var sceneManager = Game().GetSceneManager();
            var root = Node("MainMenuScene", null, false);
            var menu = root.AddComponent<CMainMenuScene>();
            Ui<Image>("logo", root).gameObject.AddComponent<CLogoChange>();
            AddButton("map", root, menu.MoveToMapSceneStandart);
            // "mapCE" gets its own Image and a BonusChapterButton, whose tooltip node starts
            // inactive.
            var ce = AddButton("mapCE", root, menu.MoveToMapSceneCE).gameObject;
            ce.AddComponent<Image>();
            ce.AddComponent<BonusChapterButton>().BonusChapterRequirementsTooltip = Node("tooltip", ce, false);
            // The extras panel starts inactive; the "extras" button opens it, and the five extras
            // buttons live inside it.
            menu.ExtrasPanel = Ui<Panel>("extrasPanel", root, false);
            AddButton("extras", root, menu.ExtrasPanel.Open);
            AddButton("quit", root, menu.QuitGame);
            var extras = menu.ExtrasPanel.gameObject;
            AddButton("cartoons", extras, menu.MoveToAllCartoonScene);
            AddButton("collectors", extras, menu.MoveToCollectorContentScene);
            // These three go through MoveToScene directly with names that RegisterAll binds.
            AddButton("awards", extras, () => sceneManager.MoveToScene("AwardScene", false));
            AddButton("characters", extras, () => sceneManager.MoveToScene("CharactersScene", false));
            AddButton("bonus", extras, () => sceneManager.MoveToScene("BonusScene", false));
            root.SetActive(true);
            return menu;
        }

        /// <summary>
        /// Standard levels 1 (cartoon "Cartoon1" first) and 2 (LastSeLevelButton), collector level 46, the
        /// cards mini-game 101, a road of dots in each view; buttons "play", "switch" and the tutorial's "close".
        /// </summary>
        public static MapSceneController Map()
        {
            Game();
            var root = Node(CSceneManager.MapSceneName, null, false);
            // The root is sized to a 1920x1080 frame.
            root.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
            root.AddComponent<AudioSource>();
            var map = root.AddComponent<MapSceneController>();
            map.MoveRect = Node("content", root).GetComponent<RectTransform>();
            map.Map = Node("map", map.MoveRect.gameObject);
            // The standard view starts active and the collector view inactive; "switch" toggles
            // between them through SwitchLevels.
            map.ContentSE = MapView("standard", map.Map, true);
            map.ContentCE = MapView("collector", map.Map, false);
            // Levels sit at x -400, 0 and 400 on the standard road; level 1 plays "Cartoon1"
            // first, level 2 becomes LastSeLevelButton, and 101 is the cards mini-game.
            MapLevel(map.ContentSE, 1, -400).CartoonName = "Cartoon1";
            map.LastSeLevelButton = MapLevel(map.ContentSE, 2, 0);
            MapLevel(map.ContentSE, 101, 400).MiniGameType = MINIGAME_TYPE.MG_CARDS;
            // Level 46 is the collector view's only level and is marked as not the standard
            // edition.
            MapLevel(map.ContentCE, 46, -400).IsStandardEdition = false;
            map.Bubble = Node("bubble", root, false);
            // Each BubbleTree line names a parent and then its new text children. For " holder
            // simple_holder", the split gives "", "holder" and "simple_holder": both go directly
            // under the bubble. The next line then puts simple_text under simple_holder. A parent
            // must appear in an earlier line before any line that uses it.
            foreach (var line in BubbleTree)
            {
                var names = line.Split(' ');
                var parent = names[0] == "" ? map.Bubble : map.Bubble.GetChildGameObject(names[0]);
                for (var i = 1; i < names.Length; i++)
                {
                    Ui<Text>(names[i], parent);
                }
            }
            // The two completion texts sit on the root, outside the moving content.
            map.CompleteSeText = Ui<Text>("completeSE", root);
            map.CompleteCeText = Ui<Text>("completeCE", root);
            // The tutor overlay starts inactive, and its "close" button calls
            // DisableCollectorTutor.
            map.CollectLevelsTutor = Node("tutor", root, false);
            AddButton("close", map.CollectLevelsTutor, map.DisableCollectorTutor);
            // The finger lives inside the moving map, not on the root.
            map.Finger = Node("finger", map.Map);
            map.Finger.AddComponent<Image>();
            map.SwitchViewButton = AddButton("switch", root, map.SwitchLevels);
            AddButton("play", root, map.PlayLastAvailableLevel);
            root.SetActive(true);
            return map;
        }

        /// <summary>
        /// One cartoon of two 3 s frames ("Cartoon1_1", "Cartoon1_2"), each with a bubble.
        /// </summary>
        public static CCartoonScene Cartoon()
        {
            Game();
            // This root is created active, and its fields are assigned afterwards.
            var cartoon = Ui<CCartoonScene>("Cartoon", null);
            // Each frame lasts 3 seconds, so the two frames below take 6 seconds in all.
            cartoon.SingleFrameTime = 3f;
            cartoon.CartoonTransform = Node("frame", cartoon.gameObject).transform;
            ((RectTransform)cartoon.CartoonTransform).sizeDelta = new Vector2(800, 600);
            cartoon.Text = Ui<Text>("text", cartoon.gameObject);
            foreach (var type in new[] { CCartoonScene.BubbleType.DEFAULT_LEFT, CCartoonScene.BubbleType.DEFAULT_RIGHT })
            {
                // One bubble prefab is made for each bubble type and keyed by that type in
                // BubbleDict.
                var bubble = Engine.CreatePrefab("bubble " + type);
                bubble.AddComponent<RectTransform>();
                cartoon.BubbleDict[type] = bubble;
            }
            var so = ScriptableObject.CreateInstance<CartoonSO>();
            so.AnimationPrefab = Engine.CreatePrefab("animation");
            so.AnimationPrefab.AddComponent<Animator>();
            // Each frame fires its own animator trigger, shows a translation key, and places one
            // bubble at a normalized position: the left bubble at (.25, .5) and the right one at
            // (.75, .5).
            so.Frames.Add(new CartoonFrame { AnimatorTrigger = "frame1", TranslationKey = "Cartoon1_1", Bubbles = { [new Vector2(.25f, .5f)] = CCartoonScene.BubbleType.DEFAULT_LEFT } });
            so.Frames.Add(new CartoonFrame { AnimatorTrigger = "frame2", TranslationKey = "Cartoon1_2", Bubbles = { [new Vector2(.75f, .5f)] = CCartoonScene.BubbleType.DEFAULT_RIGHT } });
            // The cartoon asset is added to the scene's list only after both frames are in it.
            cartoon.Cartoons.Add(so);
            return cartoon;
        }

        /// <summary>
        /// The level 1 walkthrough (objective "Objective_food" 10) and a wallpaper preview; returns the text.
        /// </summary>
        public static Text Collectors()
        {
            Game();
            // This root is active from the start and has no scene component; the method returns
            // the walkthrough text.
            var root = Node("CollectorsContent", null);
            var walkthrough = ScriptableObject.CreateInstance<WalkthroughItem>();
            walkthrough.LevelNumber = 1;
            walkthrough.LevelScreenshot = Blank();
            // Objective "Objective_food" needs 10, and GetWalkthroughText builds the shown text
            // from this item's fields.
            walkthrough.LevelObjectives["Objective_food"] = 10;
            var wallpaper = ScriptableObject.CreateInstance<WallpaperItem>();
            wallpaper.Preview = Blank();
            // The previews reuse the items' own sprites, so the image and the item share one
            // object.
            Ui<Image>("wallpaper", root).sprite = wallpaper.Preview;
            Ui<Image>("screenshot", root).sprite = walkthrough.LevelScreenshot;
            var text = Ui<Text>("walkthrough", root);
            text.text = walkthrough.GetWalkthroughText();
            return text;
        }

        /// <summary>
        /// A slot per award (named after it, with PointerInterface and an "icon") and the hint.
        /// </summary>
        public static AwardScene Awards()
        {
            var game = Game();
            var root = Node("AwardScene", null, false);
            // The hint starts inactive, holds a title and a text, and reaches the scene's private
            // _awardHint.
            var hint = Node("hint", root, false);
            Ui<Text>("title", hint);
            Ui<Text>("text", hint);
            var scene = root.AddComponent<AwardScene>();
            Set(scene, "_awardHint", hint);
            var slots = new AwardObjectToInfoDict();
            // Slots are spaced 150 apart from x -600: index 0 is at -600, index 4 at 0 and index 8
            // at 600.
            for (var i = 0; i < game.AwardsConfig.Count; i++)
            {
                // Each slot's name is the award's Name as text, and the slot carries a
                // PointerInterface.
                var slot = Ui<PointerInterface>(game.AwardsConfig[i].Name.ToString(), root).gameObject;
                slot.transform.localPosition = new Vector3(i * 150 - 600, 0, 0);
                Ui<Image>("icon", slot).sprite = Blank();
                // The dictionary maps each slot object to its award entry, so a slot's events can
                // find their award.
                slots[slot] = game.AwardsConfig[i];
            }
            Set(scene, "_awardObjectToInfoDict", slots);
            root.SetActive(true);
            return scene;
        }

        /// <summary>
        /// Holders "worker" and "hero", each with an image and a "button".
        /// </summary>
        public static CharactersScene Characters()
        {
            Game();
            var root = Node("CharactersScene", null, false);
            var scene = root.AddComponent<CharactersScene>();
            // The overview panel starts inactive, and its text is a child of the panel.
            scene.CharacterOverviewPanel = Ui<Panel>("overview", root, false);
            scene.CharacterOverviewText = Ui<Text>("text", scene.CharacterOverviewPanel.gameObject);
            foreach (var name in new[] { "worker", "hero" })
            {
                var item = ScriptableObject.CreateInstance<CharacterItem>();
                item.CharacterSprite = Blank();
                // The keys follow "Character_<name>_name" and "Character_<name>_desc", for example
                // "Character_hero_desc".
                item.NameKey = $"Character_{name}_name";
                item.DescKey = $"Character_{name}_desc";
                var holder = Ui<CharacterItemHolder>(name, root);
                Set(holder, "_characterImage", Ui<Image>("image", holder.gameObject));
                // AddButton with a null click only adds a label, and that label is the Text found
                // here; the true argument also searches inactive children.
                Set(holder, "_buttonText", AddButton("button", holder.gameObject, null).GetComponentInChildren<Text>(true));
                // The item goes in last, after the image and button text it is shown through,
                // because OnValidate runs right after.
                Set(holder, "_characterItem", item);
                // What the editor does when the item is set.
                typeof(CharacterItemHolder).GetMethod("OnValidate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(holder, null);
            }
            root.SetActive(true);
            return scene;
        }

        /// <summary>
        /// Two choice buttons; three groups of two items (one per score level); buttons "screenshot", "back".
        /// </summary>
        public static BonusScene Bonus()
        {
            var sceneManager = Game().GetSceneManager();
            var root = Node("BonusScene", null, false);
            root.AddComponent<AudioSource>();
            var scene = root.AddComponent<BonusScene>();
            // The select panel starts inactive, and both its choice buttons and its confirm button
            // live inside it.
            var panel = scene.BonusSelectPanel = Ui<BonusSelectPanel>("select", root, false);
            for (var i = 0; i < 2; i++)
            {
                // The index is copied for each pass: the lambda captures a variable, and a for
                // loop's i is shared across passes, so without the copy both buttons would call
                // Select(2).
                var choice = i;
                var button = Ui<Button>("choice" + i, panel.gameObject);
                button.gameObject.AddComponent<Image>();
                Node("frame", button.gameObject);
                button.onClick.AddListener(() => panel.Select(choice));
                panel.ChoiceButtons.Add(button);
            }
            panel.Description = Ui<Text>("description", panel.gameObject);
            // The confirm button calls the panel's ConfirmSelection.
            panel.SelectButton = AddButton("confirm", panel.gameObject, panel.ConfirmSelection);
            scene.BonusActivationEffect = Node("effect", root, false);
            scene.BonusHint = Node("hint", root, false);
            Ui<Text>("text", scene.BonusHint);
            scene.ProgressBarGameObject = Node("progress", root);
            scene.ProgressBar = Ui<Image>("bar", scene.ProgressBarGameObject);
            scene.ProgressBatText = Ui<Text>("text", scene.ProgressBarGameObject);
            scene.ScreenshotText = Ui<Text>("message", root, false);
            scene.ScreenshotButton = AddButton("screenshot", root, scene.MakeScreenshot);
            // "back" returns to "MainMenuScene"; its second argument is true, unlike the other
            // MoveToScene calls here.
            scene.BackButton = AddButton("back", root, () => sceneManager.MoveToScene("MainMenuScene", true));
            // There are six entries, taken as pairs, one pair per score level.
            var types = new[] { BonusTypes.WORKER_SPEED, BonusTypes.HERO_SPEED, BonusTypes.HERO_SPEED, BonusTypes.SUCCUBUS_PAUSE, BonusTypes.SUCCUBUS_PAUSE, BonusTypes.WORKER_SPEED };
            for (var i = 0; i < types.Length; i++)
            {
                // The group is i / 2 + 1: indices 0 and 1 give 1, 2 and 3 give 2, and 4 and 5 give
                // 3, so items are named like "HERO_SPEED 2".
                var item = Ui<BonusItem>($"{types[i]} {i / 2 + 1}", root);
                item.Type = types[i];
                item.BonusGroup = i / 2 + 1;
                // The key is the lower-cased type, for example "Bonus_succubus_pause".
                item.DescriptionKey = "Bonus_" + types[i].ToString().ToLowerInvariant();
                item.InterfaceIcon = Blank();
                item.GlowImage = Ui<Image>("glow", item.gameObject);
                // The glow image exists on every item but starts disabled.
                item.GlowImage.enabled = false;
                Ui<Image>("image", item.gameObject).sprite = item.InterfaceIcon;
                Node("hint_pos", item.gameObject);
            }
            root.SetActive(true);
            return scene;
        }

        /// <summary>
        /// A dialogue (as a level holds it) in the active scene: its first child is the panel, with the left and
        /// right sides.
        /// </summary>
        public static CDialog Dialog()
        {
            Game();
            var root = Node("Dialog", null, false);
            // "panel" is made before any other child, so it is the root's first child.
            var panel = Node("panel", root);
            var dialog = root.AddComponent<CDialog>();
            foreach (var side in new[] { "Left", "Right" })
            {
                var sidePanel = Node(side.ToLowerInvariant(), panel);
                // The field names come from the side: "_leftPanel", "_persLeft" and "_textLeft",
                // then the same for Right.
                Set(dialog, $"_{side.ToLowerInvariant()}Panel", sidePanel);
                Set(dialog, "_pers" + side, Ui<Image>("character", sidePanel));
                Set(dialog, "_text" + side, Ui<Text>("text", sidePanel));
            }
            root.SetActive(true);
            return dialog;
        }

        /// <summary>
        /// The level's exit question ("Confirm_exit"): yes goes to the map.
        /// </summary>
        public static ConfirmationPanel ExitPanel()
        {
            // The scene manager is captured for the OnConfirmed listener.
            var sceneManager = Game().GetSceneManager();
            var root = Node("ExitPanel", null, false);
            Ui<Text>("text", root);
            var panel = root.AddComponent<ConfirmationPanel>();
            panel.ConfirmationTextKey = "Confirm_exit";
            // Confirming leads to the map scene; "yes" triggers Confirm and "no" triggers Discard.
            panel.OnConfirmed.AddListener(() => sceneManager.MoveToScene(CSceneManager.MapSceneName, false));
            AddButton("yes", root, panel.Confirm);
            AddButton("no", root, panel.Discard);
            return panel;
        }

        /// <summary>
        /// Blank placeholder art.
        /// </summary>
        public static Sprite Blank() => Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(.5f, .5f), 100);

        // Parent of the bubble's text objects, then the objects ("" = the bubble).
        private static readonly string[] BubbleTree =
        {
            " holder simple_holder",
            "simple_holder simple_text",
            "holder level_holder puzzle complete_holder last_time_holder total_holder best_time_holder best_total_holder first_time_text mini_game_name mini_best_title bats_holder ships_holder horses_holder race_score_holder",
            "level_holder level_text",
            "puzzle ok",
            "complete_holder complete_prefix complete_count complete_postfix",
            "last_time_holder time_text time_value",
            "total_holder total_text total_value",
            "best_time_holder best_time_text best_time_value",
            "best_total_holder best_total_text best_total_value",
            "bats_holder bats_text bats_value",
            "ships_holder ships_text ships_value",
            "horses_holder horses_text horses_value",
            "race_score_holder race_score_text race_score_value",
        };

        /// <summary>
        /// Builds a view named after the standard or collector edition, under the map, with a
        /// MapRoad child whose dots are spaced every 100 units.
        /// </summary>
        private static GameObject MapView(string name, GameObject map, bool active)
        {
            var view = Node(name, map, active);
            var road = Node("road", view).AddComponent<MapRoad>();
            // From -400 to 400 inclusive in steps of 100, this makes nine dots at y 0.
            for (var x = -400; x <= 400; x += 100)
            {
                Ui<Image>("dot", road.gameObject).transform.localPosition = new Vector3(x, 0, 0);
            }
            return view;
        }

        /// <summary>
        /// Builds a level button in a view at height 0, with a MapButton carrying its number and a
        /// blank selection sprite; callers set the cartoon, mini-game or edition on the result.
        /// </summary>
        private static MapButton MapLevel(GameObject view, int number, float x)
        {
            // No click is passed here; MapButton is added onto the button's own object.
            var button = AddButton("level " + number, view, null).gameObject.AddComponent<MapButton>();
            button.transform.localPosition = new Vector3(x, 0, 0);
            button.LevelNumber = number;
            button.SelectionSprite = Blank();
            return button;
        }

        /// <summary>
        /// Builds a named button under the parent, with a "label" child that shows that name.
        /// </summary>
        private static Button AddButton(string name, GameObject parent, UnityAction click)
        {
            var button = Ui<Button>(name, parent);
            Ui<Text>("label", button.gameObject).text = name;
            // A null click leaves the button without a listener, as with map levels and character
            // buttons.
            if (click != null)
            {
                button.onClick.AddListener(click);
            }
            return button;
        }

        /// <summary>
        /// Makes a node with Node and adds one component of type T; the node is active unless told
        /// otherwise.
        /// </summary>
        private static T Ui<T>(string name, GameObject parent, bool active = true) where T : Component =>
            Node(name, parent, active).AddComponent<T>();

        // A UI object (RectTransform) under the parent (null: a scene root).
        private static GameObject Node(string name, GameObject parent, bool active = true)
        {
            var go = new GameObject(name);
            // Every node gets a RectTransform, which the size and cast code above relies on.
            go.AddComponent<RectTransform>();
            // A null parent yields a scene root, and false keeps the local position rather than
            // the world position.
            go.transform.SetParent(parent?.transform, false);
            // The active state is set last, after parenting.
            go.SetActive(active);
            return go;
        }

        // A private field the editor sets.
        private static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
