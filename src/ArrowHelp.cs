/*
 * A hint arrow: Show places it, turns it, makes it opaque and bobs it toward Offset and back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ArrowHelp : MonoBehaviour
{
    public Vector3 Offset;

    public void Show(Vector3 position, Vector3 offset, Vector3 rotation)
    {
        gameObject.SetActive(true);
        transform.DOKill();
        transform.position = position;
        transform.localEulerAngles = rotation;
        GetComponent<Image>().color = Color.white;
        transform.DOMove(position + offset, 0.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }
}
