/*
 * Whether the UI takes clicks; Main turns it off while the UI block timer runs.
 */
public static class UIDisableInput
{
    public static bool Enabled = true;
}
