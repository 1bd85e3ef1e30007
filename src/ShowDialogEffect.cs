/*
 * How a dialog appears: at once, or fading in.
 */
public enum ShowDialogEffect
{
    None, Fade
}
