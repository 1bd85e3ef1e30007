/*
 * Opens and closes dialog windows. Modals lists the open ones in the order they opened, so the
 * last is the top one that Escape and Return act on. A dialog can open after a delay, fade in, and
 * call back once it is fully shown.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public static class Dialogs
{
    public static List<Dialog> Modals = new List<Dialog>();

    public static void ShowDialog(Component dialog, float delay = 0, ShowDialogEffect effect = ShowDialogEffect.None, Action onShown = null)
    {
        ShowDialog(dialog.gameObject, delay, effect, onShown);
    }

    public static void ShowDialog(GameObject dialog, float delay = 0, ShowDialogEffect effect = ShowDialogEffect.None, Action onShown = null)
    {
        if (delay > 0)
        {
            DOVirtual.DelayedCall(delay, () => { if (dialog) ShowDialog(dialog, 0, effect, onShown); });
            return;
        }

        var modal = dialog.GetComponent<Dialog>() ?? dialog.AddComponent<Dialog>();
        dialog.SetActive(true);
        dialog.transform.SetAsLastSibling();
        Modals.Remove(modal);
        Modals.Add(modal);

        if (effect == ShowDialogEffect.Fade)
        {
            var group = dialog.GetComponent<CanvasGroup>() ?? dialog.AddComponent<CanvasGroup>();
            group.alpha = 0;
            group.DOFade(1, 0.3f).OnComplete(() => onShown?.Invoke());
        }
        else
            onShown?.Invoke();
    }

    public static void CloseDialog(Component dialog)
    {
        CloseDialog(dialog.gameObject);
    }

    public static void CloseDialog(GameObject dialog)
    {
        Modals.Remove(dialog.GetComponent<Dialog>());
        dialog.SetActive(false);
    }

    public static void CloseModals()
    {
        foreach (var modal in Modals.ToArray())
            if (modal)
                CloseDialog(modal);
        Modals.Clear();
    }
}
