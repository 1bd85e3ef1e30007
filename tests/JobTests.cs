/*
 * One test for each job of the game, run from the start as a player would.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the game with Play.Fresh (no saved player) or Play.WithPlayer (a player whose
/// save the optional callback edits before the start), then drives it with Play.Do commands and
/// checks the scene, the log, labels and open dialogs.
/// </summary>
public class JobTests
{
    [Fact]
    public void BootReachesTheMainMenuWithItsDialogsAndAchievements()
    {
        Play.Fresh();

        Assert.Equal("mainmenu", Play.Scene);
        Assert.True(Play.Logged("Build 0.1 Beta"));
        Assert.True(Play.Logged("analytics: Game Started"));
        Assert.True(Play.Logged("store: connected"));
        Assert.True(Directory.Exists(Main.main.GetSaveFolder()));
        Assert.NotNull(Main.main.formOptions);
        Assert.NotNull(Main.main.formRemoveAds);
        // Booting fills the save's achievement list with 24 entries.
        Assert.Equal(24, Main.main.SaveData.AchievementsList.Count);
    }

    [Fact]
    public void SaveWritesThePlayerThatTheNextStartReadsBack()
    {
        Play.WithPlayer(p => p.SaveData.Coin = 123);
        Assert.Equal(123, Play.Player.Coin);

        // The coin is changed after the start, so reading 7 back after Restart shows that the
        // focus command wrote the save.
        Play.Player.Coin = 7;
        Play.Do("focus");
        Play.Restart();

        // The name comes from the player WithPlayer set up, not from anything this test changed.
        Assert.Equal("Ana", Play.Player.Name);
        Assert.Equal(7, Play.Player.Coin);
    }

    [Fact]
    public void LoadLevelPassesThroughTheLoadingBarToTheScene()
    {
        Play.WithPlayer();

        float start = Time.time;
        Play.Do("LoadingScreen.LoadLevel map");

        Assert.Equal("map", Play.Scene);
        Assert.Equal("map", LoadingScreen.LasttLevelLoaded);
        Assert.False(LoadingScreen.LoadingNow);
        // The fade to black, the bar's hundred steps and the fade out.
        Assert.True(Time.time - start > 3);
        Assert.Equal(0, Main.main.Loading.CanvasGroup.alpha);
    }

    [Fact]
    public void MainMenuAsksForAPlayerThenPlaysTheIntroOnce()
    {
        Play.Fresh();
        // The create-player dialog only appears after the main menu's delay has passed.
        Play.Do("seconds 2.5");
        Assert.Contains("formCreatePlayer", Play.Dialogs);

        Play.Do("player Ana");
        Assert.Equal("Welcome, Ana!", Play.Label("MainMenu/edWelcome"));

        Play.Do("MainMenu.Play");
        Assert.Equal("intro", Play.Scene);
        // Going back to the main menu and pressing Play a second time lands on the map, so the
        // intro is skipped once it has been seen.
        Play.Do("LoadingScreen.LoadLevel mainmenu", "MainMenu.Play");
        Assert.Equal("map", Play.Scene);
    }

    [Fact]
    public void MapShowsTheLevelAndPlaysIt()
    {
        Play.WithPlayer(p => p.SaveData.Level = 3);
        Play.Do("LoadingScreen.LoadLevel map");
        Assert.Equal("3", Play.Label("Map/labelLevel"));

        Play.Do("Map.Play");

        Assert.Equal("level", Play.Scene);
    }

    [Fact]
    public void SpellBookTurnsPagesBothWays()
    {
        Play.WithPlayer();
        // The one-second wait lets the book open before the page is turned; from page 1 the next
        // page is 2 and the prior button shows.
        Play.Do("LoadingScreen.LoadLevel map", "Map.ShowBook", "seconds 1", "Book.NextPage");
        var book = Play.Find<Book>();
        Assert.Equal(2, Play.Player.ActivePageBook);
        Assert.True(book.btPrior.gameObject.activeSelf);

        Play.Do("Book.PriorPage");

        // Back on the first page, the prior button is hidden again.
        Assert.Equal(1, Play.Player.ActivePageBook);
        Assert.False(book.btPrior.gameObject.activeSelf);
    }

    [Fact]
    public void AchievementCompletedFromThePlayersDataShowsThePopup()
    {
        // Raising the Wand to level 3 in the save is enough to complete achiev_16 within the first
        // 2.5 seconds, with no play.
        Play.WithPlayer(p => p.GetPowerUpSave(LevelPowerUps.Wand).Level = 3);

        Play.Do("seconds 2.5");

        Assert.True(Achievements.GetAchievementSave("achiev_16").Completed);
        Assert.True(Main.main.formAchievementUnlocked.gameObject.activeSelf);
        Assert.True(Play.Logged("analytics: Achievement Unlocked Achievement=achiev_16"));
    }

    [Fact]
    public void PowerUpTargetsTheHoveredTokenAndItsRow()
    {
        Play.WithPlayer(p => p.GetPowerUpSave(LevelPowerUps.Wand).Level = 2);
        Play.Do("LoadingScreen.LoadLevel level", "powerup Wand", "hover 3 3");

        // With the Wand at level 2, hovering 3,3 targets that token first and then its left and
        // right neighbours in the same row.
        Assert.Equal("3,3 2,3 4,3", Launcher.Watch()["targets"]);
    }

    [Fact]
    public void UpgradeBuysTheNextLevelWithCoins()
    {
        Play.WithPlayer(p => p.SaveData.Coin = 300);
        Play.Do("LoadingScreen.LoadLevel level", "PowerUpUpgrade.Show Wand", "PowerUpUpgrade.Buy");

        Assert.Equal(2, Main.main.player.GetPowerUpSave(LevelPowerUps.Wand).Level);
        // 300 coins less the 200 paid for Wand level 2 leaves 100, and the coin sound is logged.
        Assert.Equal(100, Play.Player.Coin);
        Assert.True(Play.Logged("audio: play sfx_use_coin"));
    }

    [Fact]
    public void UnlockedHintOpensWithItsTextAndCloses()
    {
        Play.WithPlayer();
        // The wait lets the hint dialog open; its label shows the text key as passed.
        Play.Do("LoadingScreen.LoadLevel level", "PowerUpUnlocked.Show help_wand Wand 2", "seconds 2.5");
        Assert.Contains("PowerUpUnlocked", Play.Dialogs);
        Assert.Equal("help_wand", Play.Label("PowerUpUnlocked/labelText"));

        Play.Do("PowerUpUnlocked.Close", "seconds 1");

        Assert.DoesNotContain("PowerUpUnlocked", Play.Dialogs);
    }

    [Fact]
    public void SpiderThrowsAWebAfterItsMoves()
    {
        Play.WithPlayer();
        Play.Do("LoadingScreen.LoadLevel level", "seconds 1");
        // The web count and the free-token count are taken before the move so the throw's effect
        // can be measured.
        int webs = Board.board.TotalCurrentWebs, free = Board.board.TotalTokensLivres;
        // The throw looks for a token at rest and not blocked; blocking the webs already there keeps it off them.
        foreach (var webbed in Board.board.TokenList.Where(t => t.PresoPattern == TabObstacle.Web)) webbed.Blocked = true;

        Play.Do("move 3", "seconds 3");

        Assert.Equal(webs + 1, Board.board.TotalCurrentWebs);
        Assert.Equal(free - 1, Board.board.TotalTokensLivres);
        Assert.Equal(webs + 1, Board.board.TokenList.Count(t => t.PresoPattern == TabObstacle.Web));

        // With no token fit for a web, the throw is given up.
        foreach (var token in Board.board.TokenList) token.Blocked = true;
        Play.Do("move 3", "seconds 3");

        Assert.Equal(webs + 1, Board.board.TotalCurrentWebs);
    }

    [Fact]
    public void KeysChangeSpeedShowTheBuildAndCloseTheTopDialog()
    {
        // No save edit, only the cheat-mode argument, which the speed and build keys rely on.
        Play.WithPlayer(null, "--CheatMode", "true");
        Play.Do("key F4");
        // F4 slows time to a tenth and F5 brings it back to normal speed.
        Assert.Equal(0.1f, Time.timeScale);
        Play.Do("key F5", "key LeftControl+LeftAlt+B", "MainMenu.Options", "seconds 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("Publisher: GarriTix", Play.Label("BuildVersionPanel/BuildVersion"));
        // Single checks that exactly one dialog is open, the cloned options form.
        Assert.Equal("formOptions(Clone)", Play.Dialogs.Single());

        Play.Do("key Escape", "seconds 1");

        Assert.Empty(Play.Dialogs);
    }

    [Fact]
    public void VersionLabelOnTheMainMenuCarriesVersionAndDate()
    {
        Play.Fresh("--CheatMode", "true", "--GameVersion", "1.2.3", "--VersionDate", "2026-02-14");

        // The date argument comes out as month abbreviation, day and year, joined by dashes.
        Assert.Equal("<color=white>Version</color> 1.2.3 <color=white>- Build</color> Feb-14-2026", Play.Label("MainMenu/BuildVersion"));
    }

    [Fact]
    public void IntroCharacterSwaysAndEndingTextIsRevealed()
    {
        Play.WithPlayer();
        Play.Do("LoadingScreen.LoadLevel intro", "seconds 2");
        var character = (RectTransform)Play.Find<Char04_Animate>().transform;
        // After two seconds the character's sway has lifted it between 15 and 20 units.
        Assert.InRange(character.anchoredPosition.y, 15f, 20f);

        Play.Do("LoadingScreen.LoadLevel credits", "seconds 3");

        var ending = Play.Find<BoxDialogEnding>();
        // Every character of the ending text is visible once the reveal has run.
        Assert.Equal(ending.label.text.Length, ending.label.maxVisibleCharacters);
    }
}
