/*
 * How a player plays: relaxed, or the challenge mode that an achievement counts.
 */
public enum GameMode
{
    gmCasual, gmChallenge
}
