/*
 * Serializable progress record for one achievement, kept in the save's list. SetQtde caps the
 * count at QtdeMax and marks completion once; later updates are ignored.
 */
using System;

[Serializable]
public class AchievementSave
{
    public string Name    = "";
    public int    QtdeMax = 1;

    public bool Completed;
    public bool JustCompleted;
    public bool NeedShowAchievementUnlocked;

    public int Qtde;

    public void SetQtde(int _Qtde)
    {
        if (Completed)
            return;

        Qtde = _Qtde;

        // With QtdeMax 10, SetQtde(12) stores 10 and completes the entry.
        if (Qtde >= QtdeMax)
        {
            Qtde = QtdeMax;
            Completed = true;
            JustCompleted = true;

            // Non-Steam builds queue the in-game popup that CheckAchievementsCompleted shows
            // later.
            NeedShowAchievementUnlocked = Main.main.Config.Publisher != Publisher.Steam;
        }
    }

    public void PlusOne(int _ToSum = 1) => SetQtde(Qtde + _ToSum);
}
