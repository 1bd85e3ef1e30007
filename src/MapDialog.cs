/*
 * The story dialog of the map. Show queues a sequence of lines under its key and records the key as
 * seen, so the map does not queue it again; Next moves to the following line, to the next queued
 * sequence, or closes the dialog, and a sequence's callback runs when its last line is passed.
 */
using System;
using System.Collections.Generic;
using TMPro;

public class MapDialog : Dialog
{
    public TextMeshProUGUI labelText;

    [UnityEngine.Header("Runtime")]
    public int Char;

    private readonly Queue<(MapDialogInfo[] Lines, Action OnEnd)> sequences = new Queue<(MapDialogInfo[], Action)>();
    private int line;

    public void Show(string key, MapDialogInfo[] lines, Action onEnd = null)
    {
        Main.main.player.SaveData.PlayerDialog.Dialogs.Add(key);
        sequences.Enqueue((lines, onEnd));
        if (sequences.Count == 1)
        {
            line = 0;
            ShowLine();
        }
    }

    public void Next()
    {
        if (sequences.Count == 0)
            return;

        if (++line < sequences.Peek().Lines.Length)
        {
            ShowLine();
            return;
        }

        var onEnd = sequences.Dequeue().OnEnd;
        line = 0;
        if (sequences.Count > 0)
            ShowLine();
        else
            Dialogs.CloseDialog(this);
        onEnd?.Invoke();
    }

    private void ShowLine()
    {
        var info = sequences.Peek().Lines[line];
        Char = info.Char;
        labelText.text = I2.Loc.LocalizationManager.GetTranslation(info.Tag);
        if (!gameObject.activeSelf)
            Dialogs.ShowDialog(this, 0, ShowDialogEffect.Fade);
    }
}
