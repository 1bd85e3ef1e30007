/*
 * The power-ups of the level bar.
 */
public enum LevelPowerUps
{
    Wand, Torch, Stake, Whirlwind, Hammer, Lightning
}
