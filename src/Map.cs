/*
 * Runs the world map scene. Start restores the saved scroll position and reads save progress to
 * choose one of three things: animate a newly earned recipe page into the book, reveal the bag
 * book, or queue story dialogs. It then either offers remove-ads or counts down to an ad.
 * FixedUpdate clamps the level, shows it on a label and writes the scroll offset back into the
 * save on every physics step; after a short delay it also scrolls to the active level button.
 * Story dialogs are gated by UnlockedLevel and by keys in PlayerDialog.Dialogs, and the button
 * handlers open dialogs or load scenes.
 */
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using DarkTonic.MasterAudio;
using TMPro;


/// <summary>
/// One entry in a map dialog sequence: a tag, a speaker number and optional item conditions. Every
/// construction in Map passes only the first two arguments, so the other fields keep their defaults
/// of empty strings and -1.
/// </summary>
public class MapDialogInfo
{
    public string Tag; //Tag da palavra
    public int Char; //Char que ira falar o texto
    public int CharAfterReceiveItem; //Char que vai falar depois que receber o item
    public string FoundItemToChar; //Retorna se o player precisa achar o item para mostrar o diálogo
    public string FoundItemToBook; //Nood ter encontrado este item para mostrar o diálog a ser aberto quando o player clicar no livro
    public string UnlockItem; //Item que sera desbloqueado depois do diálogo, para o player encontrar na fase

    public MapDialogInfo(string _Tag, int _Char, string _FoundItemToChar = "", string _FoundItemToBook = "", string _UnlockItem = "", int _CharAfterReceiveItem = -1)
    {
        this.Tag = _Tag;
        this.Char = _Char;
        this.CharAfterReceiveItem = _CharAfterReceiveItem;
        this.FoundItemToChar = _FoundItemToChar;
        this.FoundItemToBook = _FoundItemToBook;
        this.UnlockItem = _UnlockItem;
    }
}

public class Map : MonoBehaviour
{
    [Header("Editor")]
    public TextMeshProUGUI labelLevel;
    public RectTransform Content;
    public Dialog formMenu;
    public Dialog formBook;
    public Dialog formDemoEnded;
    public Dialog formGameCompleted;
    public formHelpMap formHelpMap;
    public MapDialog MapDialog;
    public Book Book;
    public CanvasGroup btAchievements;

    [Header("Book")]
    public Image btBook;
    public Image btBookBagBook;
    public Image BookIcon;

    [Header("Editor")]
    public RectTransform btPlay;
    public RectTransform ArrowBook;

    public List<Sprite> IngredientSprites;

    /// <summary>
    /// Set in Awake; if more than one Map is created, the last one to wake wins.
    /// </summary>
    public static Map instance;

    public RectTransform ScrollView;

    bool ShowedDemoMessage = false;
    bool NeedGlowBook = false;

    public RectTransform GlowBook;


    public Camera MapCamera;
    public Canvas MapCanvas;
    public CanvasGroup InfoCanvasGroup;
    public RectTransform LevelInfoObject;
    public RectTransform LockedObject;
    public RectTransform ClickToPlayObject;
    public TextMeshProUGUI labelLevelInfo;
    public TextMeshProUGUI labelMovesInfo;

    public MapLevel ActiveMapLevelButton;

    /// <summary>
    /// Seconds left before the map scrolls to the active level button. Start sets it, and
    /// FixedUpdate counts it down only while no modal dialog is open.
    /// </summary>
    public float NeedFocusButtonTickCount = 1.5f;

    /// <summary>
    /// Set to true by ShowAndRasgaBook just before the book dialog opens after the level 8 story.
    /// </summary>
    public bool NeedRasgarBook = false;
    public frameRemoveAds frameRemoveAds;

    /// <summary>
    /// Static, so it keeps its value across scene reloads. It starts at 0, so the first eligible
    /// visit shows an ad and resets it to 3. After that an ad comes on every third eligible visit
    /// (3→2→1→0).
    /// </summary>
    public static int NeedShowAd;


     
    // Use this for initialization
    void Awake()
    {
        instance = this;
        
        // In demo builds, a player who has unlocked level 16 or more loses the play button and
        // sees the demo-ended dialog straight away.
        if (Main.main.Config.Demo && Main.main.player.SaveData.UnlockedLevel >= 16)
        {
            btPlay.gameObject.SetActive(false);
            Dialogs.ShowDialog(formDemoEnded, 0, ShowDialogEffect.Fade);
        }

        btAchievements.gameObject.SetActive(Main.main.Config.UseAchievements);
    }


    public void OnDisable()
    {
    }

 

    // Use this for initialization
    void Start()
    {
        // MapOffSet is written by FixedUpdate on every step, so the map reopens where the player
        // left it.
        Content.anchoredPosition = new Vector2(0, Main.main.player.SaveData.MapOffSet);
        Book.UpdateBook();

        // ShowDialog does nothing while BlockedUITickCount is above zero. That is why
        // DelayedShowDialog waits a second before its first try.
        Main.main.SetBlockedUITickCount(1f);

        // At level 1 the value is -1, so FixedUpdate never auto-scrolls.
        NeedFocusButtonTickCount = Main.main.player.SaveData.Level > 1 ? 1.5f : -1f;

        // Called once by hand so the level label and the saved offset are set before the first
        // physics step.
        FixedUpdate();

        // From level 6 on, the bag book replaces the plain book button. The reveal animation plays
        // only once, while NeedUnlockBagBook is still set.
        if (Main.main.player.SaveData.Level >= 6)
        {
            if (Main.main.player.SaveData.NeedUnlockBagBook)
                StartCoroutine(ShowUnlockBagBook());
            else
            {
                btBook.enabled = false;
                btBookBagBook.gameObject.SetActive(true);
            }
        }

        // Opens the book if any crystal type has reached 20 without its book animation having been
        // shown.
        foreach (CrystalSave save in Main.main.player.SaveData.CrystalFoundList)
        {
            if (save.Qtde >= 20 && !save.ShowedBookAnimation)
            {
                ShowBook();
                break;
            }
        }

        // Also opens the book when a save whose name contains "crystal" has more found than it has
        // animated. Both loops can fire, so ShowBook may run twice.
        foreach (CrystalSave save in Main.main.player.SaveData.CrystalFoundList)
        {
            if (save.QtdeShowedAnimation < save.Qtde && save.Name.Contains("crystal"))
            {
                ShowBook();
                break;
            }
        }

        // Only the level equal to the current Level can return true. For each level already
        // passed, CheckNeedUnlockPage silently records its page. Because of short-circuiting,
        // story dialogs are queued only when no page animation starts.
        if (!CheckNeedUnlockPage(9, 1) && 
            !CheckNeedUnlockPage(10, 2) && 
            !CheckNeedUnlockPage(12, 3) &&
            !CheckNeedUnlockPage(13, 4) && 
            !CheckNeedUnlockPage(14, 5) && 
            !CheckNeedUnlockPage(16, 6) && 
            !CheckNeedUnlockPage(17, 7) && 
            !CheckNeedUnlockPage(18, 8) && 
            !CheckNeedUnlockPage(19, 9) && 
            !CheckNeedUnlockPage(20, 10))
        {
            StartCoroutine(DelayedShowDialog());
        }

        GlowBook.gameObject.SetActive(NeedGlowBook);

        Main.main.FadeOutBlack();

        btBook.GetComponent<Button>().interactable = Main.main.player.SaveData.UnlockedLevel >= 6;

        // Each map visit without the full game decrements ShowRemoveAdsCount. At zero or below,
        // the remove-ads dialog appears instead of an ad.
        if (!Main.main.SaveData.UnlockedGame)
        {
            Main.main.SaveData.ShowRemoveAdsCount--;
            if (Main.main.SaveData.ShowRemoveAdsCount <= 0)
            {
                Dialogs.ShowDialog(Main.main.formRemoveAds, 2f, ShowDialogEffect.Fade);
            } 
            else
            {
                NeedShowAd--;
                if (NeedShowAd <= 0)
                {
                    NeedShowAd = 3;
                    HeyzapAdsControl.ShowAds();
                    frameRemoveAds.Show();
                }
            }
        }
    }

    /// <summary>
    /// Three tries one second apart. Each ShowDialog call returns early while the UI is blocked or
    /// a modal is open, so the story appears at the first try where the UI is free.
    /// </summary>
    public IEnumerator DelayedShowDialog()
    {
        yield return new WaitForSeconds(1f);
        ShowDialog();
        yield return new WaitForSeconds(1f);
        ShowDialog();
        yield return new WaitForSeconds(1f);
        ShowDialog();
    }

    /// <summary>
    /// Returns true only when Level is exactly the given level and the page is new. In that case it
    /// starts the fly-in animation, which adds the page when it ends. Example for the page index:
    /// Page 3 gives FloorToInt(2.9)=2, then /2=1, so odd page 3 uses BookPages[1].LeftPage. Page 2
    /// gives FloorToInt(1.9)/2=0, so it uses BookPages[0].RightPage.
    /// </summary>
    bool CheckNeedUnlockPage(int Level, int Page)
    {
        if (Main.main.player.SaveData.Level == Level && !Main.main.player.SaveData.UnlockedBookPages.Contains(Page))
        {
            StartCoroutine(
                (Page % 2 == 0) ? AnimateNewPage(Book.BookPages[Mathf.FloorToInt(Page - 0.1f) / 2].RightPage, Page) : AnimateNewPage(Book.BookPages[Mathf.FloorToInt(Page - 0.1f) / 2].LeftPage, Page)
                );
            return true;
        }
        else if (Main.main.player.SaveData.Level >= Level && !Main.main.player.SaveData.UnlockedBookPages.Contains(Page))
        {
            Main.main.player.SaveData.UnlockedBookPages.Add(Page);
        }
        return false;
    }

    /// <summary>
    /// The 5 second block covers the roughly 4 seconds of animation. The page is moved under
    /// MapCanvas so it draws over the map. Its parent, sibling index and anchored position are
    /// saved so it can be put back exactly afterwards.
    /// </summary>
    IEnumerator AnimateNewPage(RectTransform page, int Page)
    {
        Main.main.SetBlockedUITickCount(5f);
        Book.CheckCrystals(false);
        page.transform.parent.GetComponent<BookPage>().UpdateCrystals();
        Transform OldCanvas = page.parent;
        int OldPosition = page.GetSiblingIndex();
        Vector2 OldAnchoredPosition = page.anchoredPosition;

        MasterAudio.PlaySound("sfx_task_completed");

        page.transform.SetParent(MapCanvas.transform);

        // Even pages start centred; odd pages start at the right.
        page.anchoredPosition = Page % 2 == 0 ? new Vector2(0f, 0f) : new Vector2(1055f, 133f);

        page.transform.localScale = new Vector3(0f, 0f, 0f);
        page.transform.DOScale(new Vector3(.7f, .7f, .7f), 2f).SetEase(Ease.OutBack);

        yield return new WaitForSeconds(2f);

        // In the second phase the page flies toward the book, spins, shrinks to 0.1 and fades. The
        // fade starts at 1.6s and lasts 0.4s, so it ends with the 2 second move.
        page.DOAnchorPos(Page % 2 == 0 ? new Vector2(-220f, -230f) : new Vector2(518, -234), 2f);
        page.transform.DORotate(new Vector3(-360, 0f, 360f), 2f, RotateMode.FastBeyond360);
        page.transform.DOScale(Vector3.one * .1f, 2f);
        page.GetComponent<CanvasGroup>().DOFade(0f, 0.4f).SetDelay(1.6f);

        yield return new WaitForSeconds(2f);

        // The page is recorded and restored only after the flight, so leaving mid-animation leaves
        // the page unrecorded.
        Main.main.player.SaveData.UnlockedBookPages.Add(Page);
        page.transform.SetParent(OldCanvas);
        page.transform.SetSiblingIndex(OldPosition);
        page.transform.localEulerAngles = Vector3.zero;
        page.transform.localScale = Vector3.one;
        page.GetComponent<CanvasGroup>().alpha = 1f;
        page.anchoredPosition = OldAnchoredPosition;
        // Turns to the spread holding the page: Page 3 gives FloorToInt(1.45)+1 = 2, and Page 2
        // gives FloorToInt(0.95)+1 = 1.
        Main.main.player.SaveData.ActivePageBook = Mathf.FloorToInt((Page - 0.1f) / 2) + 1;
        ShowBook();
        Main.main.Save();
    }

    /// <summary>
    /// The flag is cleared in memory before any wait, so the reveal cannot start twice. The icon
    /// fades in, then spins and shrinks toward the bag while the bag-book button fades in. The
    /// plain book image is disabled only when that fade ends.
    /// </summary>
    IEnumerator ShowUnlockBagBook()
    {
        Main.main.SetBlockedUITickCount(5f);
        Main.main.player.SaveData.NeedUnlockBagBook = false;
        yield return new WaitForSeconds(1f);

        MasterAudio.PlaySound("sfx_task_completed");
        BookIcon.gameObject.SetActive(true);
        BookIcon.color = new Color(1f, 1f, 1f, 0f);
        BookIcon.DOFade(1f, 0.5f);
        yield return new WaitForSeconds(1f);
        btBookBagBook.gameObject.SetActive(true);
        btBookBagBook.color = new Color(1f, 1f, 1f, 0f);
        BookIcon.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-200f, -250f), 1f);
        BookIcon.GetComponent<RectTransform>().DOScale(Vector3.zero, 1f).SetEase(Ease.InBack);
        BookIcon.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0f, 0f, -720f), 1f, RotateMode.FastBeyond360);
        yield return new WaitForSeconds(1f);
        btBookBagBook.DOFade(1f, 1f).OnComplete(() => { btBook.enabled = false; });
        Main.main.Save();
        // Clears the UI block by hand so the ShowDialog call that follows is not rejected.
        Main.main.BlockedUITickCount = 0f;
        ShowDialog();
    }

    void FixedUpdate()
    {
        // Once the count reaches zero with a level button present, the map scrolls and the count
        // is pinned at 0. If no button exists then, the count stays at or below zero and the
        // scroll is not retried.
        if (NeedFocusButtonTickCount > 0f && Dialogs.Modals.Count == 0)
        {
            NeedFocusButtonTickCount -= Time.fixedDeltaTime;
            if (NeedFocusButtonTickCount <= 0f)
            {
                if (MapLevel.ActiveMapLevelButton != null)
                {
                    float OffSet = MapLevel.ActiveMapLevelButton.GetComponent<RectTransform>().anchoredPosition.y;
                    // The target is 1354 minus the button's y, clamped to 0–2730. For example,
                    // y=400 gives 954, and y=2000 gives -646, which clamps to 0.
                    Content.DOAnchorPos(new Vector2(Content.anchoredPosition.x, Mathf.Clamp(1354f - OffSet, 0f, 2730f)), 2f).SetEase(Ease.InOutSine);
                    NeedFocusButtonTickCount = 0f;
                }
            }
        }

        // Keeps the saved level at 100 or below on every step.
        if (Main.main.player.SaveData.Level > 100)
            Main.main.player.SaveData.Level = 100;

        labelLevel.text = Main.main.player.SaveData.Level.ToString();

        Main.main.player.SaveData.MapOffSet = Content.anchoredPosition.y;
    }

    /// <summary>
    /// Sends players at level 17 or higher to the demo scene and reports whether it did.
    /// </summary>
    bool ShowDemoMessage()
    {
        if (Main.main.player.SaveData.Level >= 17)
        {
            LoadingScreen.LoadLevel("demo");
            return true;
        }
        return false;
    }

    public void Play()
    {
        if (!Main.main.SaveData.UnlockedGame && Main.main.player.SaveData.Level >= 15)
        {
            LoadingScreen.LoadLevel("paywall");
            return;
        }

        Main.main.Save();
        LoadingScreen.LoadLevel("level");
    }

    public void Menu()
    {
        Dialogs.ShowDialog(formMenu, 0, ShowDialogEffect.Fade);
    }

    public void MainMenu()
    {
        // Saves before leaving so the scroll offset and progress written during the visit persist.
        Main.main.Save();
        LoadingScreen.LoadLevel("mainmenu");
    }

    public void Options()
    {
        Dialogs.ShowDialog(Main.main.formOptions, 0, ShowDialogEffect.Fade);
    }

    public void QuitGame()
    {
        Dialogs.ShowDialog(Main.main.formQuitGame, 0, ShowDialogEffect.Fade);
    }

    /// <summary>
    /// Opening the book clears any glow and stops tweens on the book button. If the help overlay is
    /// up, the book opens with argument 1 and the help is closed.
    /// </summary>
    public void ShowBook()
    {
        NeedGlowBook = false;
        GlowBook.gameObject.SetActive(false);
        btBook.transform.DOKill(false);
        if (formHelpMap.gameObject.activeSelf)
        {
            Dialogs.ShowDialog(formBook, 1, ShowDialogEffect.Fade);
            formHelpMap.CloseHelp();
        }
        else
            Dialogs.ShowDialog(formBook, 0, ShowDialogEffect.Fade);
    }

    /// <summary>
    /// Each block below opens its sequence when NeedShowDialog allows it. The first argument is the
    /// key that NeedShowDialog checks, for example "dialog6" for level 6.
    /// </summary>
    public void ShowDialog()
    {
        if (Main.main.BlockedUITickCount > 0f || Dialogs.Modals.Count > 0)
            return;

        if (NeedShowDialog(1))
        {
            MapDialog.Show("dialog1", new MapDialogInfo[] {
                new MapDialogInfo("dialog1", 2),
                new MapDialogInfo("dialog2", 1)
            });
        }

        if (NeedShowDialog(3))
        {
            MapDialog.Show("dialog3", new MapDialogInfo[] {
                new MapDialogInfo("dialog3", 3),
                new MapDialogInfo("dialog4", 1),
                new MapDialogInfo("dialog5", 3),
                new MapDialogInfo("dialog6", 3),
                new MapDialogInfo("dialog7", 1),
                new MapDialogInfo("dialog8", 3)
            });
        }

        if (NeedShowDialog(6))
        {
            MapDialog.Show("dialog6", new MapDialogInfo[] {
                new MapDialogInfo("dialog9", 4),
                new MapDialogInfo("dialog10", 1),
                new MapDialogInfo("dialog11", 4),
                new MapDialogInfo("dialog12", 4),
            });
        }

        // After the level 8 sequence the book opens in tearing mode. TerminouRasgarBook then
        // continues the story.
        if (NeedShowDialog(8))
        {
            MapDialog.Show("dialog8", new MapDialogInfo[] {
                new MapDialogInfo("dialog13", 5),
                new MapDialogInfo("dialog14", 1),
                new MapDialogInfo("dialog15", 5),
            }, ()=> { ShowAndRasgaBook(); });
        }

        if (NeedShowDialog(20))
        {
            MapDialog.Show("dialog20", new MapDialogInfo[] {
                new MapDialogInfo("dialog19", 4),
                new MapDialogInfo("dialog20", 1),
            });
        }

        if (NeedShowDialog(21))
        {
            MapDialog.Show("dialog21", new MapDialogInfo[] {
                new MapDialogInfo("dialog21", 5),
                new MapDialogInfo("dialog22", 5),
                new MapDialogInfo("dialog23", 1),
                new MapDialogInfo("dialog24", 5),
            });
        }

        if (NeedShowDialog(41))
        {
            MapDialog.Show("dialog41", new MapDialogInfo[] {
                new MapDialogInfo("dialog25", 2),
                new MapDialogInfo("dialog26", 1),
            });
        }

        if (NeedShowDialog(61))
        {
            MapDialog.Show("dialog61", new MapDialogInfo[] {
                new MapDialogInfo("dialog27", 3),
                new MapDialogInfo("dialog28", 1),
            });
        }

        if (NeedShowDialog(81))
        {
            MapDialog.Show("dialog81", new MapDialogInfo[] {
                new MapDialogInfo("dialog29", 4),
                new MapDialogInfo("dialog30", 1),
            });
        }


        if (NeedShowDialog(91))
        {
            MapDialog.Show("dialog91", new MapDialogInfo[] {
                new MapDialogInfo("dialog31", 3),
                new MapDialogInfo("dialog32", 3),
                new MapDialogInfo("dialog33", 1),
                new MapDialogInfo("dialog34", 3)
            });
        }


        if (NeedShowDialog(92))
        {
            MapDialog.Show("dialog92", new MapDialogInfo[] {
                new MapDialogInfo("dialog35", 5),
                new MapDialogInfo("dialog36", 3),
                new MapDialogInfo("dialog37", 2),
                new MapDialogInfo("dialog38", 4),
                new MapDialogInfo("dialog39", 1)
            });
        }

        // The level 101 sequence ends by showing the game-completed dialog. FixedUpdate clamps
        // Level, not UnlockedLevel, to 100.
        if (NeedShowDialog(101))
        {
            MapDialog.Show("dialog101", new MapDialogInfo[] {
                new MapDialogInfo("dialog40", 1),
                new MapDialogInfo("dialog41", 6),
                new MapDialogInfo("dialog42", 7),
                new MapDialogInfo("dialog43", 1),
                new MapDialogInfo("dialog44", 3),
                new MapDialogInfo("dialog45", 2),
                new MapDialogInfo("dialog46", 4),
                new MapDialogInfo("dialog47", 1)
            }, ()=> { ShowGameCompleted(); });
        }

    }

    void ShowGameCompleted()
    {
        Dialogs.ShowDialog(formGameCompleted, 0, ShowDialogEffect.Fade);
    }

    void ShowAndRasgaBook()
    {
        NeedRasgarBook = true;
        Dialogs.ShowDialog(formBook, 1, ShowDialogEffect.Fade);
    }

    /// <summary>
    /// Marks the book as torn in the save, then plays the follow-up "dialog8_2" sequence after a 1
    /// second delay.
    /// </summary>
    public void TerminouRasgarBook()
    {
        Main.main.player.SaveData.BookRasgado = true;
        DOVirtual.DelayedCall(1f, () =>
        {
            MapDialog.Show("dialog8_2", new MapDialogInfo[] {
                new MapDialogInfo("dialog16",5),
                new MapDialogInfo("dialog17",4),
                new MapDialogInfo("dialog18",1)
            });
        });
    }

    /// <summary>
    /// A dialog is due once UnlockedLevel has reached the given level and its "dialog" + level key
    /// is not yet in PlayerDialog.Dialogs.
    /// </summary>
    bool NeedShowDialog(int _Level)
    {
        if (Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog" + _Level))
            return false;
        if (Main.main.player.SaveData.UnlockedLevel < _Level)
            return false;

        return true;
    }

    /// <summary>
    /// Linear search that returns the first sprite with an exact name match. Null entries are
    /// skipped, and it returns null when nothing matches.
    /// </summary>
    public Sprite GetIngredientSprite(string name)
    {
        foreach (Sprite sprite in IngredientSprites)
        {
            if (sprite != null && sprite.name == name)
            {
                return sprite;
            }
        }
        return null;
    }

    public void Credits()
    {
        LoadingScreen.LoadLevel("credits");
    }

    public void Achievements()
    {
        Dialogs.ShowDialog(Main.main.formAchievements);
    }

    public void HideLevelInfo()
    {
        InfoCanvasGroup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Completed levels show their details, levels past UnlockedLevel show the lock, and only the
    /// uncompleted frontier level shows "click to play". The panel fades in from transparent over
    /// half a second and is placed at Position offset by (0, 125, 0) through GameUtils.Translate.
    /// </summary>
    public void ShowLevelInfo(LevelInfo LevelInfo, Vector3 Position)
    {
        LevelInfoObject.gameObject.SetActive(LevelInfo.Completed);
        LockedObject.gameObject.SetActive(LevelInfo.Level > Main.main.player.SaveData.UnlockedLevel);
        ClickToPlayObject.gameObject.SetActive(LevelInfo.Level == Main.main.player.SaveData.UnlockedLevel && !LevelInfo.Completed);

        // The localized "level" text gets the number wrapped in white rich-text color tags as its
        // format argument.
        labelLevelInfo.text = string.Format(LocalizationManager.GetTranslation("level"), "<color=white>" + LevelInfo.Level + "</color>");
        labelMovesInfo.text = LevelInfo.Movements.ToString();

        InfoCanvasGroup.alpha = 0f;
        InfoCanvasGroup.DOFade(1f, 0.5f);
        InfoCanvasGroup.gameObject.SetActive(true);
        InfoCanvasGroup.GetComponent<RectTransform>().anchoredPosition = GameUtils.Translate(Position, 0, 125, 0);
    }

}
