/*
 * Drives the main menu. Awake chooses which of Quit, Unlock Now and More Games are shown according
 * to the configured publisher and unlock state, and shows the build label only when cheats are
 * enabled. Start makes sure a player is active, or opens the create-player dialog when none exist.
 * It then plays entrance tweens that all wait 1.5 s, hides the achievements and level-editor
 * buttons according to config, and starts two looping mist layers. The button handlers either open
 * dialogs held by Main or save and change scene through LoadingScreen.LoadLevel. FixedUpdate keeps
 * the welcome text current.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using I2.Loc;
using com.ootii.Messages;
using DarkTonic.MasterAudio;
using SimpleJSON;

public class MainMenu : MonoBehaviour {
    public static MainMenu instance;
    [Header("Config")]
    public Image edWelcomeBack;        
    public TextMeshProUGUI edWelcome;
    public Animator MenuAnimator;
    public TextMeshProUGUI BuildVersion;
    [Header("Animator")]    
    public RectTransform Mist1;
    public RectTransform Mist2;
    [Header("Dialogs")]
    public Dialog formCreatePlayer;
    public formError formError;
    public RectTransform formPlayers;               
    public RectTransform btExtras;
    public CanvasGroup btAchievements;	
    public GameObject btLevelEditor;    
    public RectTransform btUnlockNow;
    public RectTransform btQuit;
	public RectTransform btMoreGames;		
    public Animator Animator;
    public List<Image> Clouds = new List<Image>();         
    void Awake()
    {        
        instance = this;
        MenuAnimator.SetBool("Play",true);
        btUnlockNow.gameObject.SetActive(false);
        BuildVersion.text = string.Format("<color=white>Version</color> {0} <color=white>- Build</color> {1}", MainBase.Version, MainBase.VersionDate);
        BuildVersion.gameObject.SetActive(Main.main.isCheatEnabled());
        Main.main.FadeOutBlack();
        // Store publishers hide Quit. A locked game shows Unlock Now, and an unlocked game shows
        // More Games instead; More Games keeps its scene state while the game is locked. All other
        // publishers show only Quit.
        if (Main.main.Config.Publisher== Publisher.iOSFree||
            Main.main.Config.Publisher == Publisher.iOSFull ||
            Main.main.Config.Publisher == Publisher.GoogleAndroidFree ||
            Main.main.Config.Publisher == Publisher.GoogleAndroidFull ||
            Main.main.Config.Publisher == Publisher.AmazonAndroidFree ||
            Main.main.Config.Publisher == Publisher.AmazonAndroidFull ||
            Main.main.Config.Publisher == Publisher.WindowsStore ||
            Main.main.Config.Publisher == Publisher.WindowsStoreFull)
        {
            btQuit.gameObject.SetActive(false);
            if (!Main.main.SaveData.UnlockedGame)
            {
                btUnlockNow.gameObject.SetActive(true);
            }
            else
            {
                btUnlockNow.gameObject.SetActive(false);            	
	            btMoreGames.gameObject.SetActive(true);            	
            }
        }else
        {
            btQuit.gameObject.SetActive(true);            
            btMoreGames.gameObject.SetActive(false);                               
            btUnlockNow.gameObject.SetActive(false);            	            
        }
        
    }
    void Start()
    {        
        LoadingScreen.LasttLevelLoaded = "mainmenu";        
        // The editor placeholder name is cleared so that the next check treats this player as
        // unnamed.
        if (Main.main.player!=null && Main.main.player.SaveData.Name== "Player(Editor)")
        {
            Main.main.player.SaveData.Name = "";
        }
        // With no usable player, an empty player list opens the create-player dialog; otherwise
        // the first player in the list becomes active.
        if (Main.main.player == null|| Main.main.SaveData.ActivePlayerIndex==-1 || Main.main.player.SaveData.Name == "")
        {               
            if (Main.main.SaveData.playerList.Count == 0)
            {
                Dialogs.ShowDialog(formCreatePlayer, 2f);
            }
            else
            {
                Main.main.SaveData.ActivePlayerIndex = 0;
            }           
        }
        
        // The extras, welcome backing, welcome scale, achievements fade and entry sound all wait
        // 1.5 s, so the menu appears as one piece.
        btExtras.GetComponent<CanvasGroup>().alpha = 0;        
        // DOTween.To animates the alpha through a getter and setter, from 0 to 1 over 1 s.
        DOTween.To(() => btExtras.GetComponent<CanvasGroup>().alpha, x => btExtras.GetComponent<CanvasGroup>().alpha = x, 1, 1).SetDelay(1.5f).SetEase(Ease.OutSine);
        edWelcomeBack.color=new Color(0,0,0,0);
        edWelcomeBack.DOFade(0.4f,0.2f).SetDelay(1.5f);                
        edWelcome.transform.localScale = new Vector3(0,0,1);
        edWelcome.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetDelay(1.5f);
        if (Main.main.Config.UseAchievements)
        {
            btAchievements.gameObject.SetActive(true);
            btAchievements.alpha = 0;                        
            btAchievements.DOFade(1, 0.5f).SetDelay(1.5f);            
        }else
        {
            btAchievements.gameObject.SetActive(false);
        }
        MasterAudio.PlaySound("sfx_menu_in",1,null,1.5f);
        Main.main.SetBlockedUITickCount(2);

        if (!Main.main.Config.LevelEditor)
        {
            btLevelEditor.gameObject.SetActive(false);
        }
        // Both mists start at x -6450 and cross to 6450 over 350 s and 300 s, then restart; the
        // different durations keep the two layers out of step.
        Mist1.anchoredPosition=new Vector2(-6450,0);
        Mist2.anchoredPosition = new Vector2(-6450, 0);
        Mist1.DOAnchorPos(new Vector2(6450,0),350).SetEase(Ease.Linear).SetLoops(-1); ;
        Mist2.DOAnchorPos(new Vector2(6450, 0), 300).SetEase(Ease.Linear).SetLoops(-1);
    }
    public void ChangePlayer()
    {
        Dialogs.ShowDialog(formPlayers);
    }       
    public void Quit()
    {
        Dialogs.ShowDialog(Main.main.formQuitGame);
    }    
    public void Options()
    {
        Dialogs.ShowDialog(Main.main.formOptions);
    }	   
    public void Play()
    {
        // Progress is saved before the scene change. NeedShowIntro is then cleared, so later
        // presses go to the map instead of the intro.
        Main.main.Save();
        if (Main.main.player.SaveData.NeedShowIntro)
        {
            LoadingScreen.LoadLevel("intro");
            Main.main.player.SaveData.NeedShowIntro = false;
        }
        else
        {           
            LoadingScreen.LoadLevel("map");
        }      
    }
    public void LevelEditor()
    {
        Main.main.Save();        
        LoadingScreen.LoadLevel("editor");
    }
    public void Extras()
    {
        Dialogs.ShowDialog(Main.main.formExtras);
    }
    public void Update()
    {                
    }
    void FixedUpdate()
    {        
        // The "welcome" translation is used as a format string for the player's name, with the
        // translated "player" used when no player exists. It is refreshed every physics step, so
        // renaming a player shows at once.
        edWelcome.text=string.Format(LocalizationManager.GetTranslation("welcome"),Main.main.player!=null?Main.main.player.SaveData.Name:LocalizationManager.GetTranslation("player"));
    }
    public void BuyNow()
    {        
        // Buying leads to the "demo" scene through the loading screen.
        LoadingScreen.LoadLevel("demo");
    }    
	 public void UnlockNow()
    {
        Dialogs.ShowDialog(Main.main.formRemoveAds);
    }
    public void Achievements()
    {
        Dialogs.ShowDialog(Main.main.formAchievements);
    }
	public void MoreGames()
    {            
        RateControl.ShowMoreGames();               
    }    
}
