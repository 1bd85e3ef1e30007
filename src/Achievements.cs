/*
 * Static store and rules for achievements, all kept in the save's AchievementsList.
 * StartAchievements creates each entry with its target count, and CheckAchievementsCompleted
 * recomputes counts from the active player's progress and shows at most one pending popup per
 * call. HaveJustCompleted and DisableJustCompleted let callers react once to new completions.
 * GetAchievementSave is where entries are found or created, so StartAchievements needs to run
 * first; otherwise entries would be created with a target of 1.
 */
using UnityEngine;

public static class Achievements
{
    // achiev_02 desbloqueia todas as 3 estrelas

    public static int LevelsInaRow;

    public static AchievementSave GetAchievementSave(string Name, int QtdeMax = 1)
    {
        // When the list holds more than 36 entries, the first 36 are removed before the lookup;
        // for example, 48 entries leave the last 12.
        if (Main.main.SaveData.AchievementsList.Count > 36)
            Main.main.SaveData.AchievementsList.RemoveRange(0, 36);

        // Linear search by name; the first match is returned.
        foreach (var achiev in Main.main.SaveData.AchievementsList)
        {
            if (achiev.Name == Name)
                return achiev;
        }

        // A new entry is appended to the save with a count of 0 and the given target.
        var newachiev = new AchievementSave();
        newachiev.Name    = Name;
        newachiev.QtdeMax = QtdeMax;
        newachiev.Completed = false;
        Main.main.SaveData.AchievementsList.Add(newachiev);


        return newachiev;
    }

    public static void CheckAchievementsCompleted()
    {
        var qtdeThreeStarLevelsCompleted = 0;

        if (Main.main.player != null)
        {
            // Counts levels 1 to 10 finished with 3 stars, giving 0 to 10 for achiev_02.
            if (Main.main.player.SaveData.LevelInfo(1).Stars == 3) qtdeThreeStarLevelsCompleted++;
            if (Main.main.player.SaveData.LevelInfo(2).Stars == 3) qtdeThreeStarLevelsCompleted++;
            if (Main.main.player.SaveData.LevelInfo(3).Stars == 3) qtdeThreeStarLevelsCompleted++;
            if (Main.main.player.SaveData.LevelInfo(4).Stars == 3) qtdeThreeStarLevelsCompleted++;
            if (Main.main.player.SaveData.LevelInfo(5).Stars == 3) qtdeThreeStarLevelsCompleted++;
            if (Main.main.player.SaveData.LevelInfo(6).Stars == 3) qtdeThreeStarLevelsCompleted++;
            if (Main.main.player.SaveData.LevelInfo(7).Stars == 3) qtdeThreeStarLevelsCompleted++;
            if (Main.main.player.SaveData.LevelInfo(8).Stars == 3) qtdeThreeStarLevelsCompleted++;
            if (Main.main.player.SaveData.LevelInfo(9).Stars == 3) qtdeThreeStarLevelsCompleted++;
            if (Main.main.player.SaveData.LevelInfo(10).Stars == 3) qtdeThreeStarLevelsCompleted++;

            GetAchievementSave("achiev_02").SetQtde(qtdeThreeStarLevelsCompleted);
            // Total stars feed two achievements, with targets of 200 and 300.
            GetAchievementSave("achiev_05").SetQtde(Main.main.player.SaveData.TotalStars());
            GetAchievementSave("achiev_23").SetQtde(Main.main.player.SaveData.TotalStars());
            // UnlockedLevel - 1 is used as the number of levels cleared; an unlocked level of 51
            // gives 50 and completes achiev_07.
            GetAchievementSave("achiev_07").SetQtde(Main.main.player.SaveData.UnlockedLevel - 1);

            // Each power-up achievement gets 1 only when that power-up's level is exactly 3.
            GetAchievementSave("achiev_16").SetQtde(Main.main.player.GetPowerUpSave(LevelPowerUps.Wand).Level == 3 ? 1 : 0);
            GetAchievementSave("achiev_17").SetQtde(Main.main.player.GetPowerUpSave(LevelPowerUps.Torch).Level == 3 ? 1 : 0);
            GetAchievementSave("achiev_18").SetQtde(Main.main.player.GetPowerUpSave(LevelPowerUps.Stake).Level == 3 ? 1 : 0);
            GetAchievementSave("achiev_19").SetQtde(Main.main.player.GetPowerUpSave(LevelPowerUps.Whirlwind).Level == 3 ? 1 : 0);
            GetAchievementSave("achiev_20").SetQtde(Main.main.player.GetPowerUpSave(LevelPowerUps.Hammer).Level == 3 ? 1 : 0);
            GetAchievementSave("achiev_21").SetQtde(Main.main.player.GetPowerUpSave(LevelPowerUps.Lightning).Level == 3 ? 1 : 0);

            if (Main.main.player.SaveData.GameMode == GameMode.gmChallenge)
            {
                // In challenge mode, reaching the ending sets 100, the target, which completes it;
                // otherwise the progress is the number of levels cleared.
                if (Main.main.player.SaveData.Ending)
                    GetAchievementSave("achiev_22").SetQtde(100);
                else
                    GetAchievementSave("achiev_22").SetQtde(Main.main.player.SaveData.UnlockedLevel - 1);
            }
        }

        foreach (var achiev in Main.main.SaveData.AchievementsList)
        {
            // Applying each entry's own count again completes any entry whose count already
            // reaches its target.
            achiev.SetQtde(achiev.Qtde);


            if (achiev.NeedShowAchievementUnlocked)
            {
                // While the UI is blocked, a modal is open or the popup is visible, the method
                // returns at once. The flag stays set, so the popup is tried again on a later
                // call; the return also skips the store update below.
                if (Main.main.BlockedUITickCount > 0 || Dialogs.Modals.Count > 0 || Main.main.formAchievementUnlocked.gameObject.activeSelf) return;

                achiev.NeedShowAchievementUnlocked = false;
                Main.main.formAchievementUnlocked.Show(achiev);
            }
        }

        UpdateSteamAppStoreAchievements();
    }

    /// <summary>
    /// Returns true if any entry has completed since the last call to DisableJustCompleted.
    /// </summary>
    public static bool HaveJustCompleted()
    {
        foreach (var achiev in Main.main.SaveData.AchievementsList)
            if (achiev.JustCompleted)
                return true;

        return false;
    }

    public static void DisableJustCompleted()
    {
        foreach (var achiev in Main.main.SaveData.AchievementsList)
            achiev.JustCompleted = false;
    }

    /// <summary>
    /// Targets set here apply only when an entry is first created; an entry already in the save
    /// keeps its stored target.
    /// </summary>
    public static void StartAchievements()
    {
        GetAchievementSave("achiev_01");
        GetAchievementSave("achiev_02", 10);
        GetAchievementSave("achiev_03");
        GetAchievementSave("achiev_04");
        GetAchievementSave("achiev_05", 200);
        GetAchievementSave("achiev_06");
        GetAchievementSave("achiev_07", 50);
        GetAchievementSave("achiev_08", 650);
        GetAchievementSave("achiev_09", 120);
        GetAchievementSave("achiev_10", 380);
        GetAchievementSave("achiev_11", 280);
        GetAchievementSave("achiev_12", 28);
        GetAchievementSave("achiev_13", 50);
        GetAchievementSave("achiev_14");
        GetAchievementSave("achiev_15", 78);

        GetAchievementSave("achiev_16");
        GetAchievementSave("achiev_17");
        GetAchievementSave("achiev_18");
        GetAchievementSave("achiev_19");
        GetAchievementSave("achiev_20");
        GetAchievementSave("achiev_21");
        GetAchievementSave("achiev_22", 100);
        GetAchievementSave("achiev_23", 300);
        GetAchievementSave("achiev_24", 30);
    }

    public static void UpdateSteamAppStoreAchievements()
    {
    }
}
