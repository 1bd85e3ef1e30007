/*
 * Adds achievement records and two remove-ads counters to the base save data, so they are written
 * with it.
 */
using System.Collections.Generic;
using System;

[System.Serializable]
public class SaveData : BaseSaveData
{
	public List<AchievementSave> AchievementsList = new List<AchievementSave>();
    public int ShowRemoveAdsCount = 5;
    public int ShowRemoveAdsCountToShow = 0;
    private GameMode _GameMode;
    private Difficulty _Difficulty;
}
