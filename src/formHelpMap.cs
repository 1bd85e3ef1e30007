/*
 * The help overlay of the map; the map closes it when the book opens.
 */
public class formHelpMap : Dialog
{
    public void CloseHelp()
    {
        Dialogs.CloseDialog(this);
    }
}
