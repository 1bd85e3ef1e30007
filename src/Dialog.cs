/*
 * A dialog window. Dialogs opens and closes it; Main clicks EscapeButton on Escape and OkButton on
 * Return while it is the top modal.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog : MonoBehaviour
{
    public Button EscapeButton;
    public Button OkButton;

    /// <summary>
    /// What the dialog's close button calls.
    /// </summary>
    public void Close()
    {
        Dialogs.CloseDialog(this);
    }
}
