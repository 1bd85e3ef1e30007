/*
 * The rules and branches the jobs rest on, grouped by the part of the game that holds them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveRules
{
    [Fact]
    public void FirstStartHasDefaultsAndWritesNothingWithoutPlayers()
    {
        Play.Fresh();
        Assert.True(Play.Logged("No Previous Game Found"));
        Assert.Empty(Main.main.SaveData.playerList);
        Assert.True(Main.main.SaveData.CustomCursor);

        Main.main.Save();

        Assert.False(File.Exists(Path.Combine(Main.main.SaveFolder, "save.sav")));
    }

    [Fact]
    public void LockedGameLoadsTheRemoveAdsDialogAndAFullBuildUnlocksWhateverTheSaveSays()
    {
        // The setup runs before the save is written, so the save is stored locked and the restart
        // loads it locked. Fresh then discards that user folder, so the unlock in the second half
        // comes from the option alone.
        Play.WithPlayer(p => Main.main.SaveData.UnlockedGame = false);
        Assert.False(Main.main.SaveData.UnlockedGame);
        Assert.NotNull(Main.main.formRemoveAds);

        Play.Fresh("--FullGame", "true");

        Assert.True(Main.main.SaveData.UnlockedGame);
        Assert.False(Play.Logged("store:"));
    }

    [Fact]
    public void ExternalSheetInStreamingAssetsReplacesTheTranslation()
    {
        Play.WithPlayer();
        Directory.CreateDirectory(Application.streamingAssetsPath);
        // The sheet is tab separated, with a header row and then one key per row, and each text
        // keeps its {0} slot for the player name.
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "es.txt"), "Key\tEnglish\tSpanish\nwelcome\tWelcome, {0}!\tHola, {0}!\n");

        // A plain restart keeps the English text even though the sheet exists, so the sheet is
        // read only when the option below is set.
        Play.Restart();
        Assert.Equal("Welcome, Ana!", Play.Label("MainMenu/edWelcome"));
        Play.Restart("--ExternalTranslation", "true", "--GameLanguage", "Spanish");

        Assert.Equal("Hola, Ana!", Play.Label("MainMenu/edWelcome"));
    }
}

public class SettingsRules
{
    [Fact]
    public void RestoreWithoutBackupAppliesFalseAndZero()
    {
        // Restore is called with no Backup before it, so each setting takes the default of its
        // type rather than a value from the save.
        Play.WithPlayer(p => p.SaveData.Difficulty = (Difficulty)1);

        Main.main.SaveData.Restore();
        // The cursor and screen checks read the watch only after this command, so any setting the
        // engine applies later than the Restore call is already in place.
        Play.Do("frames 2");

        Assert.False(Main.main.SaveData.FullScreen);
        Assert.Equal(0, Main.main.SaveData.MusicVolume);
        Assert.Equal((Difficulty)0, Play.Player.Difficulty);
        Assert.Equal("system", Launcher.Watch()["cursor"]);
        Assert.Contains("windowed", Launcher.Watch()["screen"]);
    }

    [Fact]
    public void BackupRestoresTheSettingsAndTellsAChangedDifficulty()
    {
        Play.WithPlayer();
        // Backup records the settings as loaded; the 0.7 expected after Restore is the volume at
        // that point, and the 0.2 set after it is dropped.
        Main.main.SaveData.Backup();
        Main.main.SaveData.SfxVolume = 0.2f;
        Play.Player.Difficulty = (Difficulty)1;
        // Before Restore, ChangedGameMode is expected to see the difficulty that differs from the
        // backup.
        Assert.True(Main.main.SaveData.ChangedGameMode());

        Main.main.SaveData.Restore();

        Assert.Equal(0.7f, Main.main.SaveData.SfxVolume);
        Assert.False(Main.main.SaveData.ChangedGameMode());
    }

    [Fact]
    public void TemPlayerMatchesTheExactName()
    {
        Play.WithPlayer();

        Assert.True(Main.main.SaveData.TemPlayer("Ana"));
        // A lowercase "ana" finds no match, so the name comparison is case sensitive.
        Assert.False(Main.main.SaveData.TemPlayer("ana"));
    }

    [Fact]
    public void SpeedKeysNeedCheatModeAndReturnTheOtherSpeedToNormal()
    {
        Play.WithPlayer();
        // Without the cheat option the speed key has no effect and the time scale stays at 1.
        Play.Do("key F5");
        Assert.Equal(1f, Time.timeScale);

        Play.WithPlayer(null, "--CheatMode", "true");
        Play.Do("key F5");
        Assert.Equal(5f, Time.timeScale);
        // F4 after F5 brings the scale back from 5 to 1, rather than adding a second speed.
        Play.Do("key F4");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EscapeWithoutADialogIsLeftForTheScene()
    {
        Play.WithPlayer();

        // No dialog is open at this point, so the key is expected to reach the scene through the
        // static flag.
        Play.Do("key Escape");

        Assert.True(ReturnEscapeEvent.EscapePressed);
    }
}

public class MenuAndMapRules
{
    [Fact]
    public void StorePublisherHidesQuitAndOffersUnlockWhileLocked()
    {
        // Only the publisher option changes here; the saved game keeps its default unlock state,
        // which the unlock button shows is locked.
        Play.WithPlayer(null, "--Publisher", "GoogleAndroidFree");

        var menu = Play.Find<MainMenu>();
        Assert.False(menu.btQuit.gameObject.activeSelf);
        Assert.True(menu.btUnlockNow.gameObject.activeSelf);
        Assert.False(menu.BuildVersion.gameObject.activeSelf);
    }

    [Fact]
    public void DemoBuildEndsAtLevelSixteen()
    {
        // With the demo option, an unlocked level of 16 is enough to hide the play button and open
        // the demo-ended dialog on the map.
        Play.WithPlayer(p => p.SaveData.UnlockedLevel = 16, "--Demo", "true");

        Play.Do("LoadingScreen.LoadLevel map");

        Assert.False(Map.instance.btPlay.gameObject.activeSelf);
        Assert.Contains("formDemoEnded", Play.Dialogs);
    }

    [Fact]
    public void LockedGameSendsLevelFifteenToThePaywall()
    {
        Play.WithPlayer(p => { p.SaveData.Level = 15; Main.main.SaveData.UnlockedGame = false; });

        // Level 15 on a locked game takes Map.Play to the paywall scene and not to a level.
        Play.Do("LoadingScreen.LoadLevel map", "Map.Play");

        Assert.Equal("paywall", Play.Scene);
    }

    [Fact]
    public void LevelLabelIsClampedAtAHundred()
    {
        // A saved level of 150 shows as 100 on the map label and is also written back as 100 into
        // the player's save.
        Play.WithPlayer(p => p.SaveData.Level = 150);

        Play.Do("LoadingScreen.LoadLevel map");

        Assert.Equal("100", Play.Label("Map/labelLevel"));
        Assert.Equal(100, Play.Player.Level);
    }

    [Fact]
    public void LockedGameOffersRemoveAdsWhenItsCountRunsOut()
    {
        // A count of 1 makes the remove-ads dialog the next thing the map shows; it is expected as
        // a clone, and no ad is logged in its place.
        Play.WithPlayer(p => { Main.main.SaveData.UnlockedGame = false; Main.main.SaveData.ShowRemoveAdsCount = 1; });

        Play.Do("LoadingScreen.LoadLevel map", "seconds 2.5");

        Assert.Contains("formRemoveAds(Clone)", Play.Dialogs);
        Assert.False(Play.Logged("ads: show ad"));
    }

    [Fact]
    public void TornBookPagesStopTheNextPage()
    {
        Play.WithPlayer(p => p.SaveData.UnlockedLevel = 8);
        Play.Do("LoadingScreen.LoadLevel map", "Map.ShowBook", "seconds 1");

        // UnlockedLevel 8 leaves the player on page 1, so NextPage does not advance and the next
        // button hides.
        Play.Do("Book.NextPage");

        Assert.Equal(1, Play.Player.ActivePageBook);
        Assert.False(Play.Find<Book>().btNext.gameObject.activeSelf);
    }

    [Fact]
    public void TornBookOpensOnItsSavedPageWithNoPaging()
    {
        Play.WithPlayer(p => { p.SaveData.BookRasgado = true; p.SaveData.ActivePageBook = 2; });
        Play.Do("LoadingScreen.LoadLevel map", "Map.ShowBook", "seconds 1");

        var book = Play.Find<Book>();
        // ActivePageBook is counted from 1 while BookPages is a list from 0, so saved page 2 is
        // BookPages[1].
        Assert.Same(book.BookPages[1], book.ActivePage);
        Assert.False(book.btPrior.gameObject.activeSelf);
        Assert.False(book.btNext.gameObject.activeSelf);
    }
}

public class PowerUpRules
{
    /// <summary>
    /// Sets the save level of every LevelPowerUps member to the same value before the restart, so
    /// each test starts with matched power-ups.
    /// </summary>
    static void Level(int level) => Play.WithPlayer(p =>
    {
        foreach (LevelPowerUps powerUp in Enum.GetValues(typeof(LevelPowerUps)))
            p.GetPowerUpSave(powerUp).Level = level;
    });

    [Theory]
    [InlineData(LevelPowerUps.Wand, 0, 3, "0,2 0,3 1,3 0,4")]
    [InlineData(LevelPowerUps.Torch, 7, 6, "7,6 6,6")]
    [InlineData(LevelPowerUps.Stake, 4, 5, "4,4 4,5")]
    [InlineData(LevelPowerUps.Hammer, 0, 0, "0,0 1,0")]
    [InlineData(LevelPowerUps.Whirlwind, 3, 3, "")]
    public void LevelThreeReachStopsAtTheBoardEdgeAndTheWrongPieces(LevelPowerUps powerUp, int coluna, int linha, string targets)
    {
        Level(3);

        Play.Do("LoadingScreen.LoadLevel level", "powerup " + powerUp, $"hover {coluna} {linha}");

        Assert.Equal(targets, Launcher.Watch()["targets"]);
    }

    [Fact]
    public void LightningAtLevelOneKeepsAboutHalfOfTheSameTokens()
    {
        Level(1);
        Play.Do("LoadingScreen.LoadLevel level", "powerup Lightning", "hover 3 3");

        var focus = Board.board.BoardTokenInColunaLinha(3, 3);
        int same = Board.board.TokenList.Count(t => t.TokenID == focus.TokenID && t.Info.TipoToken == TipoToken.Token && t.PresoPattern == TabObstacle.Nothing);
        var targets = LevelPowerUpBar.instance.TokensAfetados;
        Assert.Contains(focus, targets);
        // With same tokens of the focus type, the count must fall between same - same / 2 and one
        // more; for example 9 tokens give 9 - 4 = 5, so 5 or 6 targets.
        Assert.InRange(targets.Count, same - same / 2, same - same / 2 + 1);
        Assert.All(targets, t => Assert.Equal(focus.TokenID, t.TokenID));
    }

    [Fact]
    public void CheatKeyUStepsEveryPowerUpAndWrapsToOne()
    {
        Level(3);
        Play.Restart("--CheatMode", "true");
        // Every power-up is at level 3 here, and one press of U is expected to bring Hammer to
        // level 1 and mark it unlocked.
        Play.Do("LoadingScreen.LoadLevel level", "key U");

        Assert.Equal(1, Main.main.player.GetPowerUpSave(LevelPowerUps.Hammer).Level);
        Assert.True(Main.main.player.GetPowerUpSave(LevelPowerUps.Hammer).Unlocked);
    }

    [Fact]
    public void UpgradeIsRefusedWhenCoinsAreShort()
    {
        Play.WithPlayer(p => p.SaveData.Coin = 100);
        // 100 coins is short for the first Wand upgrade, so the level stays at 1 and the coins
        // stay at 100.
        Play.Do("LoadingScreen.LoadLevel level", "PowerUpUpgrade.Show Wand", "PowerUpUpgrade.Buy");

        Assert.Equal(1, Main.main.player.GetPowerUpSave(LevelPowerUps.Wand).Level);
        Assert.Equal(100, Play.Player.Coin);
        Assert.True(Play.Logged("audio: play sfx-needmorecoins"));
        // The buy button is disabled right after the refusal and enabled again within two seconds.
        Assert.False(Play.Find<PowerUpUpgrade>().GetComponentInChildren<Button>().interactable);
        Play.Do("seconds 2");
        Assert.True(Play.Find<PowerUpUpgrade>().GetComponentInChildren<Button>().interactable);
    }

    [Fact]
    public void SecondUpgradeCostsTheSecondPrice()
    {
        // From level 2 the Wand moves to 3 and 450 coins drop to 50, so this second price is 400.
        Play.WithPlayer(p => { p.SaveData.Coin = 450; p.GetPowerUpSave(LevelPowerUps.Wand).Level = 2; });
        Play.Do("LoadingScreen.LoadLevel level", "PowerUpUpgrade.Show Wand", "PowerUpUpgrade.Buy");

        Assert.Equal(3, Main.main.player.GetPowerUpSave(LevelPowerUps.Wand).Level);
        Assert.Equal(50, Play.Player.Coin);
    }

    [Fact]
    public void SpiderBurnsOnlyUnderALevelThreeTorch()
    {
        Level(2);
        // At torch level 2, hovering the spider leaves it alive.
        Play.Do("LoadingScreen.LoadLevel level", "powerup Torch", "Spider.OnMouseEnter");
        Assert.False(Play.Find<Spider>().Dead);

        Level(3);
        Play.Do("LoadingScreen.LoadLevel level", "powerup Torch", "Spider.OnMouseEnter", "seconds 5");

        // The burned spider scores 500, counts once toward achiev_12, is removed from the scene
        // and clears the active power-up.
        Assert.Equal(500, Board.board.Statistics.Score);
        Assert.Equal(1, Achievements.GetAchievementSave("achiev_12").Qtde);
        Assert.Null(Play.Find<Spider>());
        Assert.Null(LevelPowerUpBar.instance.ActivePowerUp);
    }
}

public class AchievementRules
{
    [Fact]
    public void ProgressCountsTheDataAndCompletionStopsAtTheTarget()
    {
        // Three saved levels with three stars each give a count of 3 once the achievements are
        // checked, which is still short of the target.
        Play.WithPlayer(p => { for (int level = 1; level <= 3; level++) p.SaveData.LevelList.Add(new LevelInfo { Level = level, Stars = 3 }); });
        Play.Do("seconds 2.5");
        var stars = Achievements.GetAchievementSave("achiev_02");
        Assert.Equal(3, stars.Qtde);
        Assert.False(stars.Completed);

        // 12 is cut to the target of 10; the later 4 leaves 10, so a completed count is not
        // lowered.
        stars.SetQtde(12);
        stars.SetQtde(4);

        Assert.Equal(10, stars.Qtde);
        Assert.True(stars.Completed);
        Assert.True(Achievements.HaveJustCompleted());
    }

    [Fact]
    public void PopupWaitsForOpenDialogsAndSteamShowsNone()
    {
        Play.WithPlayer(p => p.GetPowerUpSave(LevelPowerUps.Torch).Level = 3);
        // While the options dialog is open, the popup for the torch achievement waits; closing the
        // dialog with Escape lets it show.
        Play.Do("MainMenu.Options", "seconds 2.5");
        Assert.False(Main.main.formAchievementUnlocked.gameObject.activeSelf);
        Play.Do("key Escape", "seconds 2.5");
        Assert.True(Main.main.formAchievementUnlocked.gameObject.activeSelf);

        // Under the Steam publisher, completing achiev_01 shows no popup.
        Play.Restart("--Publisher", "Steam");
        Achievements.GetAchievementSave("achiev_01").SetQtde(1);
        Play.Do("seconds 2.5");

        Assert.False(Main.main.formAchievementUnlocked.gameObject.activeSelf);
    }
}

public class VersionRules
{
    [Fact]
    public void VersionShowsBuildOnlyWhenPositiveAndBetaBelowOne()
    {
        // A zero Build is left out of the text, and a Major of 0 adds the Beta label.
        Assert.Equal("1.2", new GameVersion { Major = 1, Minor = 2 }.GameVersionAsTextWithBetaLabel);
        Assert.Equal("1.2.3", new GameVersion { Major = 1, Minor = 2, Build = 3 }.GameVersionAsTextWithBetaLabel);
        Assert.Equal("0.4 Beta", new GameVersion { Major = 0, Minor = 4 }.GameVersionAsTextWithBetaLabel);
    }

    [Fact]
    public void DatesCountDaysBothWaysAndNoneForAMissingDate()
    {
        var first = new GameDate(new DateTime(2026, 2, 1));
        var third = new GameDate(new DateTime(2026, 2, 3));

        // DaysBetween is the first date minus the second in days, so swapping the arguments flips
        // the sign, and a null date gives -1.
        Assert.Equal(2, GameDate.DaysBetween(third, first));
        Assert.Equal(-2, GameDate.DaysBetween(first, third));
        Assert.Equal(-1, GameDate.DaysBetween(null, first));
        // The no-year text joins the short month name and the day with no space between them.
        Assert.Equal("Feb3", third.AsTextNoYear);
    }
}
