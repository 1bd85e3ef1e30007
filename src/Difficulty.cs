/*
 * The difficulty a player chose.
 */
public enum Difficulty
{
    Easy, Normal, Hard
}
