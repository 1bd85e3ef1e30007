/*
 * Score won on the board: adds it to the board's score and floats the amount up from where it was
 * won.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public static class ScoreEffect
{
    public static void Spawn(int score, Vector3 position)
    {
        Board.board.Statistics.Score += score;
        Float("+" + score, position);
    }

    /// <summary>
    /// A label with the text rises 100 units over a second and is then destroyed.
    /// </summary>
    internal static void Float(string text, Vector3 position)
    {
        var label = new GameObject("ScoreEffect").AddComponent<TextMeshProUGUI>();
        label.text = text;
        label.transform.position = position;
        label.transform.DOMove(position.Translate(0, 100, 0), 1f).SetEase(Ease.OutSine).OnComplete(() => Object.Destroy(label.gameObject));
    }
}
