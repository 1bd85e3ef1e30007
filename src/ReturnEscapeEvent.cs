/*
 * Escape and Return presses that no dialog button took, left for the scene's scripts to read.
 */
public static class ReturnEscapeEvent
{
    public static bool EscapePressed;
    public static bool OkPressed;
}
