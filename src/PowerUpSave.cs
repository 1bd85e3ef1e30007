/*
 * A player's power-up: its level (raised with coins up to 3), whether it is unlocked and the uses
 * left.
 */
using System;

[Serializable]
public class PowerUpSave
{
    public LevelPowerUps PowerUp;
    public int           Level = 1;
    public bool          Unlocked;
    public int           Tokens;
}
