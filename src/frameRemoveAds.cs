/*
 * Banner on the map that offers to remove the ads, shown together with an ad.
 */
using UnityEngine;

public class frameRemoveAds : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }
}
