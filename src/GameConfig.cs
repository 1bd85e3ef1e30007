/*
 * Build settings of one release, set on the Main object: the publisher it is sold through, whether
 * it is the full game or a demo, the optional features and the language, version and date shown in
 * the build label.
 */
using System;

[Serializable]
public class GameConfig
{
    public Publisher    Publisher = Publisher.GarriTix;
    public bool         FullGame;
    public bool         Demo;
    public bool         UseAchievements = true;
    public bool         CheatMode;
    public bool         LevelEditor;
    public bool         ExternalTranslation;
    public GameLanguage GameLanguage = GameLanguage.English;
    public GameVersion  GameVersion  = new GameVersion();
    public GameDate     VersionDate  = new GameDate(DateTime.Today);

    /// <summary>
    /// Only builds sold on the own site promote the other games before the main menu.
    /// </summary>
    public bool HaveCrossPromotion() => Publisher == Publisher.GarriTix;
}
