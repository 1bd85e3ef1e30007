/*
 * The main menu's error message dialog.
 */
public class formError : Dialog
{
}
