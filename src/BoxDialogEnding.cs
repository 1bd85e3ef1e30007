/*
 * At Start, tweens the TextMesh Pro maxVisibleCharacters from 0 to the label's text length over
 * two seconds with sine easing, revealing the text gradually.
 */
using DG.Tweening;
using DarkTonic.MasterAudio;
using TMPro;
using UnityEngine;

public class BoxDialogEnding : MonoBehaviour
{

    public TextMeshProUGUI label;

    // Start is called before the first frame update
    void Start()
    {
        label.maxVisibleCharacters = 0;
        DOTween.To(() => label.maxVisibleCharacters, x => label.maxVisibleCharacters = x, label.text.Length, 2f).SetEase(Ease.InOutSine);      
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
