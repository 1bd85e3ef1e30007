/*
 * One player profile in the save's player list: its saved progress and the saved level of each
 * power-up.
 */
using System;

[Serializable]
public class Player
{
    public PlayerSaveData SaveData = new PlayerSaveData();

    /// <summary>
    /// Called by Main on every frame for the active player; the progress kept here changes only
    /// through the scenes, so there is nothing to advance.
    /// </summary>
    public void Update()
    {
    }

    /// <summary>
    /// Returns the saved state of a power-up, adding a locked level 1 entry the first time it is asked for.
    /// </summary>
    public PowerUpSave GetPowerUpSave(LevelPowerUps powerUp)
    {
        foreach (var save in SaveData.PowerUpList)
            if (save.PowerUp == powerUp)
                return save;

        var newSave = new PowerUpSave { PowerUp = powerUp };
        SaveData.PowerUpList.Add(newSave);
        return newSave;
    }
}
