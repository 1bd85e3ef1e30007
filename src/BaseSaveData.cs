/*
 * Holds the settings and players written to the save file, plus private NonSerialized copies that
 * JsonUtility leaves out. Backup snapshots the settings and the active player's mode and
 * difficulty; Restore puts them back and reapplies them through Main.main. Both need
 * Main.main.player to be set.
 */
using System.Collections.Generic;
using System;

[System.Serializable]
public class BaseSaveData
{
	public List<Player> playerList = new List<Player>();
	public int ActivePlayerIndex = -1;
    public string GameLanguage = "";
    public bool UnlockedGame = true;

    public bool CustomCursor = true;
    public bool FullScreen = true;
    public float MusicVolume = 0.7f;
    public float SfxVolume   = 0.7f;

    [NonSerialized]
    private bool _CustomCursor;
    [NonSerialized]
    private bool _FullScreen;
    [NonSerialized]
    private float _SfxVolume;
    [NonSerialized]
    private float _MusicVolume;
    [NonSerialized]
    private GameMode _GameMode;
    [NonSerialized]
    private Difficulty _Difficulty;

    public virtual void Backup()
    {
        this._FullScreen = FullScreen;
        this._MusicVolume = MusicVolume;
        this._SfxVolume = SfxVolume;
        this._CustomCursor = CustomCursor;
        this._GameMode = Main.main.player.SaveData.GameMode;
        this._Difficulty = Main.main.player.SaveData.Difficulty;
    }

    public virtual bool ChangedGameMode()
    {
        return this._GameMode != Main.main.player.SaveData.GameMode
            || this._Difficulty != Main.main.player.SaveData.Difficulty;
    }

    public virtual void  Restore()
    {
        // Without an earlier Backup, the copies still hold false and zero, and those values are
        // what gets applied.
        this.FullScreen = _FullScreen;
        this.MusicVolume = _MusicVolume;
        this.SfxVolume = _SfxVolume;
        this.CustomCursor = _CustomCursor;
        Main.main.player.SaveData.GameMode = _GameMode;
        Main.main.player.SaveData.Difficulty = _Difficulty;


        Main.main.SetFullScreen(this.FullScreen);
        Main.main.SetMusicVolume(this.MusicVolume);
        Main.main.SetSFXVolume(this.SfxVolume);
        Main.main.SetCustomCursor(this.CustomCursor);
    }

    public virtual bool TemPlayer(string name)
    {
        // Names must match exactly, case included; an empty list gives false.
        bool returnValue = false;
        foreach (var player in this.playerList)
        {
            if (player.SaveData.Name == name)
            {
                returnValue = true;
                break;
            }
        }
        return returnValue;
    }
}
