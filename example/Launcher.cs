/*
 * Plays the engine's part, as a Unity player and its scenes would: it registers a builder for each
 * scene the game loads and the prefabs Main loads from Resources, builds the few objects each scene
 * holds, fills their references with blank placeholder objects the way a scene's saved references
 * do, and runs frames. Do takes one command as a player's click or key; Print shows what changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DarkTonic.MasterAudio;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the run's shared state: the config handed to Main, and what Print has already written.
/// Program calls ReadConfig and Boot once, then Do and Print for each line; Boot resets this state,
/// so a second Boot starts a clean run.
/// </summary>
public static class Launcher
{
    /// <summary>
    /// Fill stops its base-type walk at the first type outside this assembly, and Call resolves
    /// type names only in it.
    /// </summary>
    static readonly Assembly Game = typeof(Main).Assembly;

    /// <summary>Chosen at run time by the scripts, so a scene leaves them unassigned.</summary>
    static readonly Type[] RuntimeReferences = { typeof(Token), typeof(LevelPowerUp), typeof(MapLevel), typeof(BookPage), typeof(Loading) };

    /// <summary>
    /// Boot sets this before loading the first scene, because the loading scene's builder calls
    /// MakeMain, which reads it.
    /// </summary>
    static GameConfig config;
    /// <summary>
    /// Count of Engine.Log entries already written, so Print skips them next time.
    /// </summary>
    static int printed;
    /// <summary>
    /// Last text printed for each watch key; Print writes a key only when it is new or its text
    /// differs from this.
    /// </summary>
    static readonly Dictionary<string, string> shown = new Dictionary<string, string>();

    /// <summary>Options as --Field value for the fields of GameConfig; GameVersion as 1.2.3, VersionDate as yyyy-mm-dd.</summary>
    public static GameConfig ReadConfig(string[] args)
    {
        var result = new GameConfig();
        // Options come in pairs, so a trailing option with no value is ignored: with three
        // arguments only the first pair is read.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            // The option name without its leading dashes must match a public field of GameConfig
            // exactly, e.g. --CheatMode sets CheatMode.
            var field = typeof(GameConfig).GetField(args[i].TrimStart('-')) ?? throw new ArgumentException("unknown option " + args[i]);
            var value = args[i + 1];
            if (field.FieldType == typeof(GameVersion))
            {
                // Missing parts default to 0: "1.2" gives Major 1, Minor 2, Build 0; a part that
                // isn't a number makes int.Parse throw.
                var parts = value.Split('.').Select(int.Parse).ToArray();
                field.SetValue(result, new GameVersion { Major = parts[0], Minor = parts.ElementAtOrDefault(1), Build = parts.ElementAtOrDefault(2) });
            }
            else if (field.FieldType == typeof(GameDate))
                field.SetValue(result, new GameDate(DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture)));
            else
                field.SetValue(result, Convert(value, field.FieldType));
        }
        return result;
    }

    /// <summary>A fresh start of the player: the loading scene with Main, then frames until the main menu is up.</summary>
    public static void Boot(GameConfig gameConfig)
    {
        // The statics of the game and of this launcher are reset before anything loads, so modals,
        // spiders, pools and loading flags from an earlier boot don't carry over.
        Engine.Reset();
        Dialogs.Modals.Clear();
        Spider.SpiderList.Clear();
        PoolManager.Pools.Clear();
        Map.NeedShowAd = 0;
        LoadingScreen.LevelToLoad = LoadingScreen.LasttLevelLoaded = LoadingScreen.NeedBackTo = "";
        LoadingScreen.LoadingNow = false;
        Achievements.LevelsInaRow = 0;
        UIDisableInput.Enabled = true;
        ReturnEscapeEvent.EscapePressed = ReturnEscapeEvent.OkPressed = false;
        // Cleared so the first Print after a boot writes the whole log and every watched value.
        printed = 0;
        shown.Clear();
        config = gameConfig;

        // Registered under Prefabs/ paths for Main to load; Add hides each form because it carries
        // a Dialog, while the cursor, whose name doesn't start with form, stays active.
        foreach (var form in new[] { "formOptions", "formQuitGame", "formGameMode", "formExtras", "formRemoveAds" })
            Resources.Register("Prefabs/" + form, Add<Dialog>(form).gameObject);
        Resources.Register("Prefabs/Cursor", Add<GameCursor>("Cursor").gameObject);

        // Each builder runs when its scene loads; the loading scene makes Main only while
        // Main.main is unset, so loading it again reuses the existing Main.
        Engine.Scenes["loading"] = () =>
        {
            if (!Main.main) MakeMain();
            Add<LoadingScreen>("LoadingScreen");
        };
        // The setup assigns btExtras before Fill runs, so Fill sees it set and makes no
        // placeholder for it.
        Engine.Scenes["mainmenu"] = () => Add<MainMenu>("MainMenu", null, m => Add<CanvasGroup>("btExtras", m.transform, c => m.btExtras = c.rectTransform()));
        Engine.Scenes["intro"] = () => Add<Char04_Animate>("Char04");
        Engine.Scenes["map"] = MakeMap;
        Engine.Scenes["level"] = MakeLevel;
        Engine.Scenes["credits"] = () => Add<BoxDialogEnding>("BoxDialogEnding", null, b => b.label = Add<TextMeshProUGUI>("label", b.transform, l => l.text = "Thank you for playing!"));
        // Each lambda captures its own foreach variable, so the object is named after that scene,
        // e.g. "demo".
        foreach (var scene in new[] { "paywall", "demo", "editor" })
            Engine.Scenes[scene] = () => new GameObject(scene);

        // One frame starts the load; Settle then runs frames until LoadingScreen.LoadingNow is
        // false.
        SceneManager.LoadScene("loading");
        Engine.Frame();
        Settle();
    }

    static void MakeMain()
    {
        // Everything set in this setup runs before Fill, so Fill only adds placeholders for Main's
        // fields still left unassigned.
        Add<Main>("Main", null, main =>
        {
            main.Config = config;
            var panel = new GameObject("BuildVersionPanel");
            panel.transform.SetParent(main.transform, false);
            main.BuildVersion = Add<TextMeshProUGUI>("BuildVersion", panel.transform);
            main.BuildFPS = Add<TextMeshProUGUI>("BuildFPS", panel.transform);
            main.BlackFront = Add<Image>("BlackFront", main.transform, i => i.gameObject.AddComponent<Animator>());
            main.Loading = Add<Loading>("Loading", main.transform);
            main.formAchievements = Add<RectTransform>("formAchievements", main.transform);
            main.AchievementSpriteAtlas = new UnityEngine.U2D.SpriteAtlas();
            // Makes 24 achievements; {i:00} pads the number, so the sprites are achiev_01 to
            // achiev_24, and each object also gets an Image that is filled in turn.
            for (int i = 1; i <= 24; i++)
            {
                var sprite = new Sprite { name = $"achiev_{i:00}" };
                main.AchievementSpriteAtlas.sprites.Add(sprite);
                Add<Achievement>(sprite.name, main.formAchievements, a => a.Sprite = sprite, null, typeof(Image));
            }
            main.formAchievements.gameObject.SetActive(false);
            Add<MasterAudio>("MasterAudio", main.transform);
        });
    }

    static void MakeMap()
    {
        Add<Map>("Map", null, map =>
        {
            // The Book is added onto the formBook object itself (on: form.gameObject) inside the
            // Dialog's setup, so it exists before Fill runs on the dialog; because on is given,
            // that second Add neither reparents nor hides the object.
            map.formBook = Add<Dialog>("formBook", map.transform, form => map.Book = Add<Book>("Book", null, book =>
            {
                // Five pages, the last with no item; page index n gets page numbers 2n+1 and 2n+2,
                // so index 4 shows 9 and 10.
                string[] items = { "crystal_earth", "crystal_air", "crystal_water", "crystal_fire", "" };
                for (int i = 0; i < items.Length; i++)
                {
                    int number = i;
                    book.BookPages.Add(Add<BookPage>("BookPage" + (number + 1), form.transform, page =>
                    {
                        page.Item = items[number];
                        page.LeftPageNumber = number * 2 + 1;
                        page.RightPageNumber = number * 2 + 2;
                        page.LeftPage = Add<CanvasGroup>("LeftPage", page.transform).rectTransform();
                        page.RightPage = Add<CanvasGroup>("RightPage", page.transform).rectTransform();
                        page.Crystals = Enumerable.Range(1, 20).Select(n => Add<Image>("Crystal" + n, page.transform)).ToList();
                        page.Meter = Add<Image>("Meter", page.transform, m => Add<Image>("Fill", m.transform));
                    }));
                }
                // Each Book field named here is set by reflection to an Image that sits inside its
                // own frame Image on the form.
                foreach (var amulet in new[] { "AmuletEarth", "AmuletAir", "AmuletWater", "AmuletFire" })
                    typeof(Book).GetField(amulet).SetValue(book, Add<Image>(amulet, Add<Image>(amulet + "Frame", form.transform).transform));
                book.Witch = Add<Image>("Witch", form.transform, w => w.gameObject.AddComponent<_2dxFX_DesintegrationFX>());
            }, form.gameObject));
            map.btBook = Add<Image>("btBook", map.transform, b => b.gameObject.AddComponent<Button>());
            map.Content = Add<RectTransform>("Content", map.transform);
            // Level comes from the sibling index under Content, so MapLevel3 is child 2, which
            // gives Level 3 and a y of 450; this holds only while Content has no earlier children.
            for (int level = 1; level <= 20; level++)
                Add<MapLevel>("MapLevel" + level, map.Content, b => { b.Level = b.transform.GetSiblingIndex() + 1; b.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 150 * b.Level); });
        });
    }

    static void MakeLevel()
    {
        // Column and row are worked out from the sibling index, which matches the loop order only
        // because the 64 tokens are the board's first children, added column by column. Child 13
        // gives column 1, row 5, TokenID (1+10)%5 = 1, and local position (100, -500).
        var board = Add<Board>("Board", null, b =>
        {
            b.Info.Spiders = 1;
            b.Info.SpidersMovements = 3;
            b.Status = BoardStatus.bsPlaying;
            for (int coluna = 0; coluna < 8; coluna++)
                for (int linha = 0; linha < 8; linha++)
                    b.TokenList.Add(Add<Token>($"Token {coluna} {linha}", b.transform, t =>
                    {
                        t.Position.Coluna = t.transform.GetSiblingIndex() / 8;
                        t.Position.Linha = t.transform.GetSiblingIndex() % 8;
                        t.TokenID = (t.Position.Coluna + 2 * t.Position.Linha) % 5;
                        t.transform.localPosition = new Vector3(100 * t.Position.Coluna, -100 * t.Position.Linha, 0);
                    }));
            // A few pieces of each kind the power-ups aim at.
            b.BoardTokenInColunaLinha(0, 0).Info.TipoToken = TipoToken.Rock;
            b.BoardTokenInColunaLinha(1, 0).Info.TipoToken = TipoToken.Gate;
            b.BoardTokenInColunaLinha(2, 0).Info.TipoToken = TipoToken.Portal2;
            b.BoardTokenInColunaLinha(4, 4).Info.TipoToken = TipoToken.Imp;
            b.BoardTokenInColunaLinha(4, 5).Info.TipoToken = TipoToken.Imp;
            // Two webs, so Board.Start counts TotalCurrentWebs as 2.
            b.BoardTokenInColunaLinha(6, 6).PresoPattern = TabObstacle.Web;
            b.BoardTokenInColunaLinha(7, 6).PresoPattern = TabObstacle.Web;
        });
        // Registered under "BoardItems", with the Teia prefab kept inactive, as a prefab is not
        // live in a scene.
        var pool = PoolManager.Pools["BoardItems"] = new SpawnPool();
        pool.prefabs["Teia"] = Add<SpriteRenderer>("Teia", null, t => t.gameObject.SetActive(false)).transform;

        // One button per LevelPowerUps value, in declaration order; PowerUp is read back from the
        // sibling index, so Torch, child 1, gets value 1 and y -120.
        Add<LevelPowerUpBar>("LevelPowerUpBar", null, bar =>
        {
            foreach (LevelPowerUps powerUp in Enum.GetValues(typeof(LevelPowerUps)))
                bar.LevelPowerUpList.Add(Add<LevelPowerUp>(powerUp.ToString(), bar.transform, p =>
                {
                    p.PowerUp = (LevelPowerUps)p.transform.GetSiblingIndex();
                    p.transform.localPosition = new Vector3(0, -120 * p.transform.GetSiblingIndex(), 0);
                }));
        });
        // Fire and Smoke are set in the setup and hidden, so Fill doesn't replace them with active
        // placeholders.
        Add<Spider>("Spider", board.transform, s =>
        {
            s.AranhaNumero = 1;
            s.transform.localPosition = new Vector3(350, 200, 0);
            s.gameObject.AddComponent<SpriteRenderer>();
            s.Fire = new GameObject("Fire");
            s.Smoke = new GameObject("Smoke");
            foreach (var part in new[] { s.Fire, s.Smoke })
            {
                part.transform.SetParent(s.transform, false);
                part.SetActive(false);
            }
        });
        // The extra Dialog is added and filled after the main component, and its presence makes
        // Add hide the object.
        Add<PowerUpUpgrade>("PowerUpUpgrade", null, u => u.btBuy = Add<Button>("btBuy", u.transform).rectTransform(), null, typeof(Dialog));
        Add<PowerUpUnlocked>("PowerUpUnlocked", null, u => u.Arrow = Add<ArrowHelp>("Arrow", u.transform, a => a.gameObject.AddComponent<Image>()), null, typeof(Dialog));
    }

    /// <summary>
    /// Makes an object with the component, runs setup, then fills what is still unassigned. Dialogs
    /// and forms start hidden, as they are saved in the scenes.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, Action<T> setup = null, GameObject on = null, Type extra = null) where T : Component
    {
        // When on is given, the component joins that object, name is not used, and the object is
        // neither reparented unless parent is set nor hidden.
        var go = on ?? new GameObject(name);
        if (parent) go.transform.SetParent(parent, false);
        var component = go.AddComponent<T>();
        // Setup comes before Fill, so any reference it assigns survives and only what stays
        // unassigned gets a placeholder.
        setup?.Invoke(component);
        Fill(component);
        // For example the Image on each Achievement, or the Dialog on PowerUpUpgrade, is filled
        // like the main component.
        if (extra != null) Fill(go.AddComponent(extra));
        // Only objects created by this call are hidden: those with a Dialog or frameRemoveAds, or
        // whose name starts with "form", such as formBook.
        if (on == null && (go.GetComponent<Dialog>() || go.GetComponent<frameRemoveAds>() || name.StartsWith("form"))) go.SetActive(false);
        return component;
    }

    static RectTransform rectTransform(this Component component) => (RectTransform)component.transform;

    /// <summary>
    /// Gives each unassigned reference of a game script a blank placeholder child, empty strings and
    /// lists, and new serializable data, as Unity's serializer does; a dialog's Escape button closes it.
    /// </summary>
    static void Fill(Component owner)
    {
        // Walks from the concrete type up through base types while they belong to the game: for
        // MapDialog it visits MapDialog, then Dialog, then stops at MonoBehaviour. DeclaredOnly
        // keeps each field from being visited twice.
        for (var type = owner.GetType(); type.Assembly == Game; type = type.BaseType)
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                var value = field.GetValue(owner);
                var kind = field.FieldType;
                // A Unity object counts as assigned only while it is alive; any other non-null
                // value is kept, and since value types box to non-null, ints, enums and structs
                // are never touched.
                if (value is UnityEngine.Object o ? (bool)o : value != null) continue;
                if (kind == typeof(string)) field.SetValue(owner, "");
                else if (kind == typeof(GameObject))
                {
                    var child = new GameObject(field.Name);
                    child.transform.SetParent(owner.transform, false);
                    field.SetValue(owner, child);
                }
                else if (typeof(Component).IsAssignableFrom(kind) && !RuntimeReferences.Contains(kind))
                    field.SetValue(owner, typeof(Transform).IsAssignableFrom(kind) ? Add<RectTransform>(field.Name, owner.transform) : Add(kind, field.Name, owner.transform));
                else if (kind == typeof(Sprite)) field.SetValue(owner, new Sprite { name = field.Name });
                else if (typeof(IList).IsAssignableFrom(kind) || kind.Assembly == Game && kind.IsSerializable && kind.GetConstructor(Type.EmptyTypes) != null)
                    field.SetValue(owner, Activator.CreateInstance(kind));
            }
        // Runs after the field loop so that EscapeButton already has its placeholder; Close is
        // added only if the button has no persistent listener yet.
        if (owner is Dialog dialog && dialog.EscapeButton.onClick.GetPersistentEventCount() == 0)
            dialog.EscapeButton.onClick.AddPersistentListener(dialog, "Close");
    }

    /// <summary>
    /// Finds the generic Add&lt;T&gt; by reflection so Fill can create a component whose type is
    /// known only at run time, with no setup, on or extra.
    /// </summary>
    static Component Add(Type kind, string name, Transform parent) =>
        (Component)typeof(Launcher).GetMethods(BindingFlags.Static | BindingFlags.NonPublic).First(m => m.Name == nameof(Add) && m.IsGenericMethodDefinition)
            .MakeGenericMethod(kind).Invoke(null, new object[] { name, parent, null, null, null });

    /// <summary>Runs frames while a scene change is under way, and one more so the new scene starts.</summary>
    public static void Settle()
    {
        // The 5000-frame cap ends the loop even if a load never clears LoadingNow.
        for (int i = 0; i < 5000 && LoadingScreen.LoadingNow; i++) Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// One command: "Type[n].Method args" calls a method of the n-th such component (or a static
    /// one), "key F4" or "key LeftControl+LeftAlt+B" holds keys for a frame, "hover 3 4" points at a
    /// board token, "powerup Torch" picks up a power-up, "move 3" counts moves on the board, "player
    /// Name" creates a player in the create-player dialog, "frames N", "seconds S", and "focus" for
    /// the window losing focus.
    /// </summary>
    public static void Do(string command)
    {
        // Empty entries are dropped, so extra spaces don't matter; a blank command leaves words
        // empty, and Program skips blank lines before calling this.
        var words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var rest = words.Skip(1).ToArray();
        switch (words[0])
        {
            case "key":
                // "LeftControl+LeftAlt+B" becomes three KeyCode values; names must match the enum
                // exactly or Enum.Parse throws.
                Input.Press(rest[0].Split('+').Select(k => Enum.Parse<KeyCode>(k)).ToArray());
                break;
            case "hover":
                // The current token is exited first so that only one is hovered; coordinates off
                // the board find no token, so nothing is entered.
                Board.board.TokenMouseOver?.OnMouseExit();
                Board.board.BoardTokenInColunaLinha(int.Parse(rest[0]), int.Parse(rest[1]))?.OnMouseEnter();
                break;
            case "powerup":
                LevelPowerUpBar.instance.ActivePowerUp = LevelPowerUpBar.instance.getLevelPowerUp(Enum.Parse<LevelPowerUps>(rest[0]));
                break;
            case "move":
                // With no number given, one move is counted.
                Board.board.Statistics.Movements += rest.Length > 0 ? int.Parse(rest[0]) : 1;
                break;
            case "player":
                CreatePlayer(string.Join(" ", rest));
                break;
            case "frames":
                // One is subtracted for the frame Do runs after the switch, and Settle adds at
                // least one more: "frames 10" runs 9, then 1, then Settle's.
                Engine.Run(int.Parse(rest[0]) - 1);
                break;
            case "seconds":
                // Sixty frames per second: "seconds 0.5" gives 30, so Run(29) before the closing
                // frames.
                Engine.Run((int)(float.Parse(rest[0], CultureInfo.InvariantCulture) * 60) - 1);
                break;
            case "focus":
                Engine.Broadcast("OnApplicationFocus", false);
                break;
            default:
                // Anything else is a method call of the form described above.
                Call(words[0], rest);
                break;
        }
        Engine.Frame();
        Settle();
    }

    /// <summary>What the create-player dialog does with the name typed: a new name becomes the active player.</summary>
    static void CreatePlayer(string name)
    {
        // If TemPlayer returns true for the name, it is only logged and nothing changes.
        if (Main.main.SaveData.TemPlayer(name))
        {
            Debug.Log("Player " + name + " already exists");
            return;
        }
        var player = new Player();
        player.SaveData.Name = name;
        Main.main.SaveData.playerList.Add(player);
        // The new player is last in the list, so that index makes it the active one before saving.
        Main.main.SaveData.ActivePlayerIndex = Main.main.SaveData.playerList.Count - 1;
        Main.main.Save();
        if (MainMenu.instance) Dialogs.CloseDialog(MainMenu.instance.formCreatePlayer);
    }

    static void Call(string target, string[] args)
    {
        // Splits at the last dot: "MapLevel[3].OnMouseEnter" gives type "MapLevel[3]" and method
        // "OnMouseEnter"; the brackets then give index 3, the fourth MapLevel found.
        var dot = target.LastIndexOf('.');
        var typeName = target[..dot];
        int index = 0;
        if (typeName.EndsWith("]"))
        {
            index = int.Parse(typeName[(typeName.IndexOf('[') + 1)..^1]);
            typeName = typeName[..typeName.IndexOf('[')];
        }
        var type = Game.GetType(typeName) ?? throw new ArgumentException("no class " + typeName);
        // Takes the first public method with that name that can take this many arguments, with
        // every further parameter optional; among overloads, the first one reflection lists wins.
        var method = type.GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == target[(dot + 1)..] && m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.IsOptional))
            ?? throw new ArgumentException("no method " + target);
        // Parameters beyond the given arguments take their default values.
        var values = method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        // Static methods need no object; otherwise the index-th live component of the type or a
        // subclass is used, so Dialog[0] can be a MapDialog.
        var instance = method.IsStatic ? null : Components(type).ElementAtOrDefault(index) ?? throw new ArgumentException("no " + typeName + " in the scene");
        // Exceptions thrown inside the method are logged and appear in the next Print; errors
        // found before the call reach Program's catch and print as "!".
        try { method.Invoke(instance, values); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
    }

    /// <summary>
    /// Destroyed objects are skipped; the order follows Engine.Objects, which sets what an index in
    /// Call means.
    /// </summary>
    static IEnumerable<Component> Components(Type type) =>
        Engine.Objects.Where(o => o).SelectMany(o => o.GetComponents<Component>()).Where(type.IsInstanceOfType);

    /// <summary>
    /// Enums are read by name, components by the name of a live object (null if none matches), and
    /// anything else with invariant culture, so "0.5" parses as a float everywhere.
    /// </summary>
    static object Convert(string text, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, text);
        if (typeof(Component).IsAssignableFrom(type)) return Components(type).FirstOrDefault(c => c.name == text);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Prints what the game logged since the last call and every watched value that changed.</summary>
    public static void Print()
    {
        foreach (var line in Engine.Log.Skip(printed)) Console.WriteLine(line);
        printed = Engine.Log.Count;
        // Only new or changed values are printed; a key that drops out of Watch is not reported.
        foreach (var (key, value) in Watch())
            if (!shown.TryGetValue(key, out var old) || old != value)
            {
                shown[key] = value;
                Console.WriteLine($"= {key}: {value}");
            }
    }

    public static Dictionary<string, string> Watch()
    {
        var watch = new Dictionary<string, string>
        {
            ["scene"] = SceneManager.GetActiveScene().name,
            ["dialogs"] = string.Join(", ", Dialogs.Modals.Where(d => d).Select(d => d.name)),
            ["time scale"] = Time.timeScale.ToString(CultureInfo.InvariantCulture),
            ["screen"] = $"{Screen.currentResolution.width}x{Screen.currentResolution.height} {(Screen.fullScreen ? "full screen" : "windowed")}",
            ["cursor"] = Cursor.visible ? "system" : "custom",
        };
        // A label is keyed by its parent's name and its own, with empty labels and BuildFPS left
        // out; two labels with the same key overwrite each other, and the last one found wins.
        foreach (var label in UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Where(l => l.text != "" && l.name != "BuildFPS"))
            watch["label " + (label.transform.parent is null ? "" : label.transform.parent.name + "/") + label.name] = label.text;
        if (Main.main && Main.main.player != null)
            watch["player"] = $"{Main.main.player.SaveData.Name}, level {Main.main.player.SaveData.Level}, coins {Main.main.player.SaveData.Coin}";
        if (Board.board)
            watch["board"] = $"webs {Board.board.TotalCurrentWebs}, free {Board.board.TotalTokensLivres}, moves {Board.board.Statistics.Movements}, score {Board.board.Statistics.Score}";
        // Affected tokens are listed as column,row pairs, e.g. "4,4 4,5".
        if (LevelPowerUpBar.instance)
            watch["targets"] = string.Join(" ", LevelPowerUpBar.instance.TokensAfetados.Select(t => t.Position.Coluna + "," + t.Position.Linha));
        return watch;
    }
}
