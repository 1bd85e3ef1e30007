/*
 * Central MonoBehaviour that boots the game and stays alive across scene loads. Awake sets the
 * frame rate, debug cheat mode, tween capacity, save folder and build label, and sends a start
 * event to analytics. Start picks the resolution, runs StartGame and its Load hook, moves from the
 * loading scene to the main menu, and then calls LoadPrefabs. Update and FixedUpdate handle key
 * input, the smoothed frame time, the UI block timer and copying the saved volumes into the audio
 * mixer. Load, Save, StartGame and LoadPrefabs are virtual hooks, and save data and config are
 * read through the static Main.main instance.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Base for the main script thats controls the game
/// </summary>
public class MainBase : MonoBehaviour
{
    [Header("Config")]
    public GameConfig Config;

    [Header("Editor")]
    public Canvas          Canvas;

    // ReSharper disable once InconsistentNaming
    public Canvas          CanvasFront;
    public Canvas          CanvasLoading;
    public Canvas          CanvasCursor;
    public Image           BlackFront;
    public TextMeshProUGUI BuildVersion;
    public TextMeshProUGUI BuildFPS;
    public GameCursor      GameCursor;
    public MyIAPManager    MyIAPManager;

    [Header("Runtime")]
    public string SaveFolder;
    public string BuildVersionText;
    public bool   ShowBuildVersion;
    public bool   GameStarted;
    public bool   LoadingFinished;

    public  bool    NeedChangeResolution;
    public  Vector2 RunningResolution;
    public  float   RunningTime;
    public  float   BlockedUITickCount;

    public static string Version     => Main.main.Config.GameVersion.GameVersionAsTextWithBetaLabel;
    public static string VersionDate => Main.main.Config.VersionDate.AsText;

    public static string VersionDateNoYear => Main.main.Config.VersionDate.AsTextNoYear;

    /// <summary>
    /// Returns the active player from the save's player list, or null when ActivePlayerIndex is
    /// outside the list (for example -1, or equal to the count), so callers such as Update must
    /// check for null.
    /// </summary>
    public Player player
    {
        get
        {
            if (Main.main.SaveData.ActivePlayerIndex >= 0 && Main.main.SaveData.ActivePlayerIndex <= Main.main.SaveData.playerList.Count - 1)
                return Main.main.SaveData.playerList[Main.main.SaveData.ActivePlayerIndex];
            return null;
        }
    }

    /// <summary>
    /// BlockedUITickCount is measured in seconds: FixedUpdate lowers it by the fixed step each
    /// tick, so the UI stays blocked until it reaches zero or below.
    /// </summary>
    public bool IsUiBlocked => BlockedUITickCount > 0;

    /// <summary>
    /// Exponentially smoothed frame time, used for the FPS label.
    /// </summary>
    private float deltaTime;

    /// <summary>
    /// Awake called only once when the application starts the first time
    /// </summary>
    public virtual void Awake()
    {
        Debug.Log("Starting Main...");

        Application.targetFrameRate = 60;

        Application.runInBackground = false;

        // Outside the editor, development builds get cheat mode switched on, which enables the F4
        // and F5 speed keys through isCheatEnabled.
        if (Application.isEditor == false)
        {
            if (Debug.isDebugBuild)
            {
                Main.main.Config.CheatMode = true;
            }
        }

        // Raises DOTween's pool to 350 tweeners and 50 sequences.
        DOTween.SetTweensCapacity(350, 50);

        // Keeps this object across scene loads, so its state persists while LoadingScreen switches
        // scenes.
        DontDestroyOnLoad(gameObject);

        SaveFolder = GetSaveFolder();
        Debug.Log("Save Folder : " + SaveFolder);

        if (Directory.Exists(SaveFolder) == false)
            Directory.CreateDirectory(SaveFolder);

        // The label shows the save path with forward slashes on the first line, and the build,
        // date and publisher on the second.
        BuildVersionText =  "Save Folder : " + SaveFolder.Replace("\\", "/") + "\n";
        BuildVersionText += $"Build {Version} {VersionDate} - Publisher: {Config.Publisher}";
        // The label's parent panel is toggled rather than the label itself, the same object that
        // Ctrl+Alt+B or V toggles in Update.
        BuildVersion.transform.parent.gameObject.SetActive(ShowBuildVersion);
        BuildVersion.text = BuildVersionText;
        Debug.Log(BuildVersionText);

        // Save analytics

        var eventName = "Game Started";
        var parameters = new Dictionary<string, object>();
        parameters.Add("Publisher", Main.main.Config.Publisher.ToString());

        Analytics.CustomEvent(eventName, parameters);

        // In builds that are not the full game, an IAP manager is created if none was assigned in
        // the editor; Start repeats this check using the saved unlock flag.
        if (!Main.main.Config.FullGame)
            if (MyIAPManager == null)
                MyIAPManager = new MyIAPManager();
    }

    public virtual void Update()
    {
        // SetFullScreen only raises this flag; the resolution change runs here on the next frame.
        if (NeedChangeResolution)
        {
            NeedChangeResolution = false;
            ChangeGameRosolution();
        }

        if (player != null)
            player.Update();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape and Return act on the topmost modal, the last one in Dialogs.Modals. Its
            // button is clicked only when it exists, is interactable and has at least one
            // persistent listener; otherwise the press is stored in ReturnEscapeEvent for other
            // code to read.
            if (Dialogs.Modals.Count > 0 && Dialogs.Modals[^1].EscapeButton != null && Dialogs.Modals[^1].EscapeButton.interactable && Dialogs.Modals[^1].EscapeButton.onClick.GetPersistentEventCount() > 0)
                Dialogs.Modals[^1].EscapeButton.onClick.Invoke();
            else
                ReturnEscapeEvent.EscapePressed = true;
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            if (Dialogs.Modals.Count > 0 && Dialogs.Modals[^1].OkButton != null && Dialogs.Modals[^1].OkButton.interactable &&
                Dialogs.Modals[^1].OkButton.onClick.GetPersistentEventCount() > 0)
                Dialogs.Modals[^1].OkButton.onClick.Invoke();
            else
                ReturnEscapeEvent.OkPressed = true;
        }

        // Moves the smoothed frame time 10% toward this frame's value: a 0.020 s average and a
        // 0.030 s frame give 0.021 s, shown as 21.0 ms and about 48 fps.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

        if (isCheatEnabled())
        {
            // F5 switches between normal and 5x speed, and F4 between normal and 0.1x; pressing
            // either one while the other speed is active returns to 1.
            if (Input.GetKeyDown(KeyCode.F5))
                Time.timeScale = Time.timeScale == 1 ? 5 : 1;

            if (Input.GetKeyDown(KeyCode.F4))
                Time.timeScale = Time.timeScale == 1 ? 0.1f : 1;
        }


        if (ShowBuildVersion)
        {
            var msec = deltaTime * 1000.0f;
            var fps  = 1.0f / deltaTime;
            BuildFPS.text = string.Format(" {0:0.0} ms ({1:0.} fps)", msec, fps);
        }

        // Ctrl+Alt+B or V toggles both the panel and the ShowBuildVersion flag, which also
        // controls whether the FPS text above is updated.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt))
            if (Input.GetKeyDown(KeyCode.B) || Input.GetKeyDown(KeyCode.V))
            {
                var panel = BuildVersion.transform.parent.gameObject;
                panel.SetActive(!panel.activeSelf);
                ShowBuildVersion = !ShowBuildVersion;
            }

        // Ctrl+Alt+S opens the save folder through Application.OpenURL.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.S))
            Application.OpenURL(SaveFolder);
    }

    /// <summary>
    /// Only the saved value changes here; FixedUpdate copies it into MasterAudio.
    /// </summary>
    public void SetSFXVolume(float value)
    {
        Main.main.SaveData.SfxVolume = value;
    }

    public void SetMusicVolume(float value)
    {
        Main.main.SaveData.MusicVolume = value;
    }

    public void ChangeFirstCursor()
    {
        SetCustomCursor(Main.main.SaveData.CustomCursor);
    }

    private void Start()
    {
        // Uses the last entry of Screen.resolutions as the full-screen size, and as the base for
        // the 80% windowed size in ChangeGameRosolution.
        RunningResolution = new Vector2(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height);
        Debug.Log("Start Game... Resolution " + RunningResolution);
        // StartGame, and with it the Load hook, runs before the scene switch and FinishLoading, so
        // loaded data is in place when LoadPrefabs runs.
        StartGame();

        if (Main.main.SaveData.UnlockedGame == false)
            if (MyIAPManager == null)
                MyIAPManager = new MyIAPManager();

        // When the scene named "loading" is active, the main menu is loaded next.
        if (SceneManager.GetActiveScene().name == "loading")
            LoadingScreen.LoadLevel("mainmenu");

        FinishLoading();
    }

    public virtual void StartGame()
    {
        GameStarted = true;

        StartUnlockedInfo();
        Load();
    }

    /// <summary>
    /// Shows either the in-game cursor object or the system cursor, never both, and stores the
    /// choice in the save data.
    /// </summary>
    public void SetCustomCursor(bool customCursor)
    {
        if (customCursor)
        {
            GameCursor.gameObject.SetActive(true);
            UnityEngine.Cursor.visible = false;
        }
        else
        {
            GameCursor.gameObject.SetActive(false);
            UnityEngine.Cursor.visible = true;
        }

        Main.main.SaveData.CustomCursor = customCursor;
    }

    public void FinishLoading()
    {
        Debug.Log("Finishing Loading...");
        // SetFullScreen checks this flag before it starts the macOS retry coroutine.
        LoadingFinished = true;

        LoadPrefabs();
    }

    /// <summary>
    /// Load all the game prefabs,
    /// </summary>
    public virtual void LoadPrefabs()
    {
    }

    /// <summary>
    /// Summing fixed steps tracks scaled game time, so at 5x speed the block timer also runs out
    /// five times faster.
    /// </summary>
    private void FixedUpdate()
    {
        RunningTime        += Time.fixedDeltaTime;
        BlockedUITickCount -= Time.fixedDeltaTime;

        // Input is enabled again here as soon as the timer has run out.
        UIDisableInput.Enabled = !Main.main.IsUiBlocked;

        // Volumes are written only after MasterAudio has finished warming up and an instance
        // exists, and only when they differ from the saved values.
        if (MasterAudio.IsWarming == false && MasterAudio.SafeInstance != null)
        {
            if (Main.main.SaveData.SfxVolume != MasterAudio.MasterVolumeLevel)
                MasterAudio.MasterVolumeLevel = Main.main.SaveData.SfxVolume;

            if (Main.main.SaveData.MusicVolume != MasterAudio.PlaylistMasterVolume)
                MasterAudio.PlaylistMasterVolume = Main.main.SaveData.MusicVolume;
        }
    }

    /// <summary>
    /// Can only extend the block: with 1.5 s left, a call with 0.5 keeps 1.5, while a call with 3
    /// sets 3.
    /// </summary>
    public void SetBlockedUITickCount(float f)
    {
        if (f > BlockedUITickCount)
            BlockedUITickCount = f;

        if (f > 0)
        {
            UIDisableInput.Enabled = true;
            UIDisableInput.Enabled = false;
        }
        else
        {
            UIDisableInput.Enabled = false;
            UIDisableInput.Enabled = true;
        }
    }

    public virtual void Load()
    {
    }

    public virtual void Save()
    {
    }

    /// <summary>
    /// Losing focus calls the Save hook, so progress is written when the player switches away.
    /// </summary>
    private void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus == false)
            Save();
    }

    private void OnApplicationQuit()
    {
        Debug.Log("Application ending after " + Time.time + " seconds");

        // Outside the editor, the process is ended right after the log line.
        if (Application.isEditor == false)
            System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    // ReSharper disable once ReturnTypeCanBeEnumerable.Global
    public IEnumerator ResetEventSystem(float Delay)
    {
        // After the delay, the current EventSystem is disabled and enabled again; this assumes one
        // exists at that moment.
        yield return new WaitForSeconds(Delay);
        var eventSystem = UnityEngine.EventSystems.EventSystem.current;
        eventSystem.enabled = false;
        eventSystem.enabled = true;
    }

    /// <summary>
    /// Cheats are available in the editor, or whenever Config.CheatMode is set, which Awake turns
    /// on for development builds.
    /// </summary>
    public bool isCheatEnabled() => Application.isEditor || Config.CheatMode;

    public void SetFullScreen(bool _fullScreen)
    {
        Main.main.SaveData.FullScreen = _fullScreen;

        Screen.fullScreen   = _fullScreen;
        NeedChangeResolution = true;
        // On macOS, once loading has finished, the change is also repeated by ChangeResolutionMac.
        if (Application.platform == RuntimePlatform.OSXPlayer && LoadingFinished)
            StartCoroutine(ChangeResolutionMac(_fullScreen));
    }

    // As vezes no MAC, ao mudar a resolucao ele nao faz adequadamente, chamando uma segunda e terceira vez assegura que vai.
    public IEnumerator ChangeResolutionMac(bool _fullscreen)
    {
        // The calls land at about 0.2, 0.7 and 1.7 seconds after the switch; windowed mode is then
        // set again if the saved setting is windowed.
        yield return new WaitForSeconds(0.2f);
        ChangeGameRosolution();

        yield return new WaitForSeconds(0.5f);
        ChangeGameRosolution();

        yield return new WaitForSeconds(1.0f);
        ChangeGameRosolution();

        if (Main.main.SaveData.FullScreen == false)
            Screen.fullScreen = false;
    }

    private void ChangeGameRosolution()
    {
        // Windowed mode uses 80% of RunningResolution, truncated, so 1920x1080 becomes 1536x864.
        // Full screen calls SetResolution only when the current size differs.
        if (Main.main.SaveData.FullScreen == false)
        {
            Screen.SetResolution((int) (RunningResolution.x * 0.8f), (int) (RunningResolution.y * 0.8f), false);

            Debug.Log($"Windowed Mode - {(int) (RunningResolution.x * 0.8f)}x{(int) (RunningResolution.y * 0.8f)}");
        }
        else
        {
            if (Screen.currentResolution.width != RunningResolution.x || Screen.currentResolution.height != RunningResolution.y)
                Screen.SetResolution((int) RunningResolution.x, (int) RunningResolution.y, true);

            Debug.Log($"Full Screen - {(int) RunningResolution.x}x{(int) RunningResolution.y}");
        }
    }

    public string GetSaveFolder()
    {
        // The subfolder under the user's application-data directory depends on whether the
        // publisher is Steam, so the two builds keep separate saves.
        var docs = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), (Main.main.Config.Publisher == Publisher.Steam ? "GarriTix/Secrets of Magic 2 - Witches and Wizards (Steam)/" : "GarriTix/Secrets of Magic 2 - Witches and Wizards/"));

        if (Directory.Exists(docs) == false)
            Directory.CreateDirectory(docs);

        // Unity's persistent data path is created as well, although the method returns the
        // application-data folder.
        if (Directory.Exists(Application.persistentDataPath) == false)
            Directory.CreateDirectory(Application.persistentDataPath);

        return docs;
    }

    public void BuyNow()
    {
        LoadingScreen.LoadLevel("paywall");
    }

    /// <summary>
    /// Copies the config's full-game flag into the save, overwriting any earlier unlock state.
    /// </summary>
    internal void StartUnlockedInfo()
    {
        Main.main.SaveData.UnlockedGame = Config.FullGame;
    }

    public bool CheckExternalTranslation()
    {
        Debug.Log(LocalizationManager.CurrentLanguage);

        // Nao tem external
        if (Config.ExternalTranslation == false)
            return false;

        // Recupera o texto e importa
        var contents = LocalizationReader.ReadCSVfile(Application.streamingAssetsPath + "/" + Config.GameLanguage.AsLanguageCode() + ".txt", System.Text.Encoding.UTF8);

        // The file is a tab-separated sheet in StreamingAssets named after the configured language
        // code. It replaces the contents of the first localization source; the language at index 1
        // of that source then becomes current, and every localized component is refreshed.
        LocalizationManager.Sources[0].Import_CSV(string.Empty, contents, eSpreadsheetUpdateMode.Replace, '\t');
        LocalizationManager.CurrentLanguage = LocalizationManager.Sources[0].mLanguages[1].Name;
        LocalizationManager.LocalizeAll();

        return true;
    }

    public void ConfiguraGameLanguage()
    {
        // An empty saved language is first filled from the system language, but the next
        // assignment always replaces it with the configured language.
        if (Main.main.SaveData.GameLanguage == "")
            Main.main.SaveData.GameLanguage = Application.systemLanguage.ToString();

        // Forca que seja a mesma do Config (que esta setada pela publisher/plataforma)
        Main.main.SaveData.GameLanguage     = Config.GameLanguage.AsLanguageName();
        LocalizationManager.CurrentLanguage = Main.main.SaveData.GameLanguage;
        // Stores back whatever CurrentLanguage reports after the assignment.
        Main.main.SaveData.GameLanguage     = LocalizationManager.CurrentLanguage;
    }

    /// <summary>
    /// Moves the black image to the top, starts it transparent and fades it to _Alpha over 0.5 s,
    /// running _OnComplete when the tween ends. The image stays active afterwards; only
    /// FadeOutBlack hides it.
    /// </summary>
    public void FadeInBlack(System.Action _OnComplete = null, float _Alpha = 1)
    {
        BlackFront.rectTransform.SetAsLastSibling();
        BlackFront.color = new Color(1, 1, 1, 0);
        BlackFront.gameObject.SetActive(true);
        DOTween.ToAlpha(() => BlackFront.color, x => BlackFront.color = x, _Alpha, 0.5f).SetEase(Ease.OutSine).OnComplete(() => { _OnComplete?.Invoke(); });

        // Placed after the fade image so the build label is drawn above the black overlay.
        BuildVersion.transform.parent.SetAsLastSibling();
    }

    /// <summary>
    /// Starts fully opaque whatever the current alpha, fades to clear over 0.3 s, then deactivates
    /// the image before invoking _OnComplete.
    /// </summary>
    public void FadeOutBlack(System.Action _OnComplete = null)
    {
        BlackFront.rectTransform.SetAsLastSibling();
        BlackFront.color = new Color(1, 1, 1, 1);
        DOTween.ToAlpha(() => BlackFront.color, x => BlackFront.color = x, 0, 0.3f).SetEase(Ease.InSine).OnComplete(() =>
                                                                                                                              {
                                                                                                                                  BlackFront.gameObject.SetActive(false);
                                                                                                                                  _OnComplete?.Invoke();
                                                                                                                              });

        BuildVersion.transform.parent.SetAsLastSibling();
    }

    public static string GameNameSaveFolder = "Storm Tale";
}
