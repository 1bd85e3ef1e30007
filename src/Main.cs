/*
 * Runs the game through one shared instance: the first Main to wake becomes Main.main, and later
 * copies destroy themselves. It builds the dialogs and the cursor from prefabs under the UI
 * canvases, and once the game starts it polls achievements on a timer. Load reads save.sav into
 * the existing SaveData and applies the screen, volume and language settings. Save writes SaveData
 * back as UTF-8 JSON and copies the volumes and language into PlayerPrefs. GameDate keeps a
 * calendar day as plain ints so JsonUtility can write it.
 */
using System.IO;
using System.Text;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Main : MainBase
{
	public static Main main;
	[Header("Editor")]
    public Loading Loading;

	public Dialog formOptions;

	public Dialog formQuitGame;
	public Dialog formExtras;
	public Dialog formGameMode;
	public Dialog formRemoveAds;
	public RectTransform formAchievements;
	public formAchievementUnlocked formAchievementUnlocked;
    public UnityEngine.U2D.SpriteAtlas AchievementSpriteAtlas;

	[Header("Runtime")]
	public float TimeToCheckAchievements;

	[Header("SaveData")]
	public SaveData SaveData;

	public override void Awake()
    {            
        // Only the first instance runs base.Awake; a duplicate removes its whole GameObject, not
        // just this component.
        if (main == null)
        {
            main = this;
            base.Awake();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public override void StartGame()
    {
        // A repeated call returns early, so achievements start once and only after the base start
        // has run.
        if (GameStarted == true)
        {
            return;
        }
        base.StartGame();

        if (Config.UseAchievements == true)
        {
            Achievements.StartAchievements();
        }
    }

    public override void Update()
    {
        base.Update();     
        if (Config.UseAchievements == true)
        {
            // Counts down by frame time and then resets to 2 seconds, so at 60 frames per second a
            // check runs about every 120 frames; the first check waits for the field's starting
            // value.
            TimeToCheckAchievements -= Time.deltaTime;
            if (TimeToCheckAchievements <= 0)
            {
                TimeToCheckAchievements = 2;
                Achievements.CheckAchievementsCompleted();
            }
        }

       
    }

	
	public override void LoadPrefabs ()
	{
		
		//Palace Options
		Debug.Log ("Starting Form Options...");
		// Each dialog is loaded from Resources, placed under Canvas at its local origin and hidden
		// until it is shown.
		formOptions = ((GameObject)Instantiate (Resources.Load ("Prefabs/formOptions"))).GetComponent<Dialog> ();
		formOptions.transform.SetParent (Canvas.transform);
		formOptions.transform.localPosition = Vector3.zero;
		formOptions.gameObject.SetActive (false);

		//Palace FormQuitGame
		Debug.Log ("Starting Form Quit Game...");
		formQuitGame = ((GameObject)Instantiate (Resources.Load ("Prefabs/formQuitGame"))).GetComponent<Dialog> ();
		formQuitGame.transform.SetParent (Canvas.transform);
		formQuitGame.gameObject.SetActive (false);
		formQuitGame.transform.localPosition = Vector3.zero;


		//Form GameMode
		Debug.Log ("Starting FormGameMode...");
		formGameMode = ((GameObject)Instantiate (Resources.Load ("Prefabs/formGameMode"))).GetComponent<Dialog> ();
		formGameMode.transform.SetParent (Canvas.transform);
		formGameMode.gameObject.SetActive (false);
		formGameMode.transform.localPosition = Vector3.zero;

		//Form Extras
		Debug.Log ("Starting Form Extras");
		formExtras = ((GameObject)Instantiate (Resources.Load ("Prefabs/formExtras"))).GetComponent<Dialog> ();
		formExtras.transform.SetParent (Canvas.transform);
		formExtras.gameObject.SetActive (false);
		formExtras.transform.localPosition = Vector3.zero;

		if (SaveData.UnlockedGame == false)
		{
			//Load Buy
			Debug.Log ("Starting Remove Ads");
			formRemoveAds = ((GameObject)Instantiate (Resources.Load ("Prefabs/formRemoveAds"))).GetComponent<Dialog> ();
			formRemoveAds.transform.SetParent (Canvas.transform);
			formRemoveAds.transform.localPosition = Vector3.zero;
			formRemoveAds.gameObject.SetActive (false);
		}

		//Form Cursor
		Debug.Log ("Starting Game Cursor...");
		GameCursor = ((GameObject)Instantiate (Resources.Load ("Prefabs/Cursor"))).GetComponent<GameCursor> ();
		GameCursor.transform.SetParent (CanvasCursor.transform);
		// Unlike the dialogs, the cursor is set by world position; making it the last sibling
		// draws it above the other children of CanvasCursor.
		GameCursor.transform.position = Vector3.zero;
		SetCustomCursor (SaveData.CustomCursor);
		GameCursor.transform.SetAsLastSibling ();
	}

	public void BuyNow()
	{
		LoadingScreen.LoadLevel ("paywall");
	}

	//Load Game
	public override void Load ()
	{
		Debug.Log ("Load Game");
		Debug.Log ("Persistent Data Path = " + main.SaveFolder);
		if (File.Exists (Path.Combine (main.SaveFolder, "save.sav"))) {
			
			Debug.Log ("Loading Previous Saved Game");
			string filePath = Path.Combine (main.SaveFolder, "save.sav");
			string data = "";
			try {
				byte[] bytes = File.ReadAllBytes (filePath);
				data = Encoding.UTF8.GetString (bytes, 0, bytes.Length);
				// FromJsonOverwrite fills the existing SaveData object, so fields absent from the
				// file keep their current values.
				JsonUtility.FromJsonOverwrite (data, SaveData);

				if (Config.Publisher != Publisher.WindowsStore) {
					main.SetFullScreen (main.SaveData.FullScreen);
				}
                SetMusicVolume(SaveData.MusicVolume);
                SetSFXVolume(SaveData.SfxVolume);
			}
		    catch (Exception e) {
				Debug.LogException (new Exception ("Error Loading Game - " + e.Message + " - Load Data = " + data, e));
			}
		} else {
			Debug.Log ("No Previous Game Found...");
		    SaveData.CustomCursor = true;
			SetFullScreen(SaveData.FullScreen);
        }

        // Runs after reading the file, so a full build is unlocked whatever the file says.
        if (Config.FullGame)
        {
            SaveData.UnlockedGame = true;
        }
        //Load Language

        if(CheckExternalTranslation() == false)
            ConfiguraGameLanguage();
		
		
	}



	//Save Game
	public override void Save ()
	{
		//Prevents Save Data Override
		//As we cheange the game loading / saving / level manager system
		//We nedd do Block any saving process until after we load the game

		if (SaveData.playerList.Count == 0) {
			return;
		}

		// IndexOf gives -1 when the current player is not in the list, and that -1 is stored.
		main.SaveData.ActivePlayerIndex = SaveData.playerList.IndexOf (main.player);
		try {
			string data = JsonUtility.ToJson (SaveData);
			string filePath = Path.Combine (main.SaveFolder, "save.sav");
			byte[] bytes = Encoding.UTF8.GetBytes (data);
			File.WriteAllBytes (filePath, bytes);

		    // These are reached only if the file write succeeded.
		    PlayerPrefs.SetFloat("MusicVolume", SaveData.MusicVolume);
            PlayerPrefs.SetFloat("SfxVolume", SaveData.SfxVolume);
		    PlayerPrefs.SetString("Language", SaveData.GameLanguage);

		} catch (Exception e) {
			// Failures are logged and swallowed, so the caller sees no error.
			Debug.LogException (new Exception ("Error Saving Game : " + e.Message, e));
		}
	}
}

[System.Serializable]
public class GameDate
{
    public int Day;
    public int Month;
    public int Year;

    public GameDate(DateTime _date)
    {
        Day     = _date.Day;
        Month   = _date.Month;
        Year    = _date.Year;
    }

    public static int DaysBetween(GameDate dayMonthTo, GameDate dayMonthFrom)
    {
        // A null date or year 0 gives -1; otherwise the result is whole days from the second date
        // to the first, so the 3rd minus the 1st of a month gives 2 and the reverse gives -2.
        if (dayMonthTo == null || dayMonthTo.Year == 0) { return -1; }
        if (dayMonthFrom == null || dayMonthFrom.Year == 0) { return -1; }
        DateTime D1 = new DateTime(dayMonthTo.Year, dayMonthTo.Month, dayMonthTo.Day);
        DateTime D2 = new DateTime(dayMonthFrom.Year, dayMonthFrom.Month, dayMonthFrom.Day);
        TimeSpan ts = D1 - D2;
        return ts.Days;
    }

    public string AsText
    {
        get
        {
            return MonthText(Month) + "-" + Day + "-" + Year;
        }
    }

    public string AsTextNoYear
    {
        get
        {
            // No separator, so month 2 day 14 gives "Feb14".
            return MonthText(Month) + "" + Day;
        }
    }

    public string MonthText(int month)
    {
        switch (month)
        {
            case 1: return "Jan";
            case 2: return "Feb";
            case 3: return "Mar";
            case 4: return "Apr";
            case 5: return "May";
            case 6: return "Jun";
            case 7: return "Jul";
            case 8: return "Aug";
            case 9: return "Sep";
            case 10: return "Oct";
            case 11: return "Nov";
            case 12: return "Dec";
            default: return "";
        }
    }
}
