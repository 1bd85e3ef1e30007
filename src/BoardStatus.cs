/*
 * The phases of a level: before the first move, while the player plays, and after it ended.
 */
public enum BoardStatus
{
    bsStarting, bsPlaying, bsFinished
}
