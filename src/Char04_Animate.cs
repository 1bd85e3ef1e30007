/*
 * While enabled, moves the RectTransform up 20 units from its current spot and back in an endless
 * loop, and rewinds and kills that tween on disable so loops don't stack and the element goes back
 * to its spot.
 */
using UnityEngine;
using DG.Tweening;

public class Char04_Animate : MonoBehaviour
{
    void Awake()
    {
      

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnEnable()
    {
        GetComponent<RectTransform>().DOAnchorPosY(20, 2f).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
    }
    private void OnDisable()
    {
        GetComponent<RectTransform>().DORewind();
        GetComponent<RectTransform>().DOKill();
    }
}
