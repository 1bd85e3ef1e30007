/*
 * Each page shows the collected crystals and a fill meter for its element, and shows or hides its
 * left and right halves by unlock state. It also runs the tear, new-crystal and completion tweens
 * that Book starts. Book activates and deactivates pages, and OnEnable re-evaluates which halves
 * show each time. CrystalSave links the page to the saved count and is advanced after new crystals
 * animate.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BookPage : MonoBehaviour
{

    [Header("Config")]
    public string Item;
    public List<Image> Crystals;
    public Image Fragment;
    public Image Meter;

    public RectTransform LeftPage, RightPage;
    public Image RippedLeft, RippedRight;

    public int LeftPageNumber, RightPageNumber;

    [Header("Runtime")]
    public CrystalSave CrystalSave;

    // Start is called before the first frame update
    void Start()
    {
        UpdateCrystals();
    }

    /// <summary>
    /// Crystal i shows when Qtde &gt; i, so Qtde 7 shows indices 0–6. The meter fills Qtde/20,
    /// which is 0.35 for 7, and a child Image mirrors it. When Item is empty, the existing
    /// CrystalSave field is used as it is.
    /// </summary>
    public void UpdateCrystals()
    {
        if (Item != "")
        {
            CrystalSave = Main.main.player.SaveData.GetCrystalSave(Item);
        }
        for (int i = 0; i < Crystals.Count; i++)
        {
            Crystals[i].gameObject.SetActive(CrystalSave.Qtde > i);
        }
        Meter.fillAmount = CrystalSave.Qtde / 20f;
        if (Meter.transform.childCount > 0)
            Meter.transform.GetChild(0).GetComponent<Image>().fillAmount = Meter.fillAmount;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Every half counts as open during the tearing sequence and while UnlockedLevel is below 8.
    /// After that, a half needs its page number in UnlockedBookPages.
    /// </summary>
    public bool LeftPageActive() {
        if (Map.instance.NeedRasgarBook) return true;
        if (Main.main.player.SaveData.UnlockedLevel < 8) return true;
        return Main.main.player.SaveData.UnlockedBookPages.Contains(LeftPageNumber);
    }
    private bool RightPageActive()
    {
        if (Map.instance.NeedRasgarBook) return true;
        if (Main.main.player.SaveData.UnlockedLevel < 8) return true;
        return Main.main.player.SaveData.UnlockedBookPages.Contains(RightPageNumber);
    }
    public void OnEnable()
    {
        LeftPage.gameObject.SetActive(LeftPageActive());
        RightPage.gameObject.SetActive(RightPageActive());
    }

    /// <summary>
    /// The coroutine runs on the page itself, so the page must be active, and Book activates each
    /// page before calling.
    /// </summary>
    public void ArrancaPaginas(float Delay=1)
    {
        StartCoroutine(ArrancaPagina(Delay));
    }

    IEnumerator ArrancaPagina(float Delay)
    {
        yield return new WaitForSeconds(Delay);

        // The exact float comparison holds because Book passes the literal 1f only to the first
        // page torn. That page alone fades in its ripped overlays and widens them from zero after
        // 1 s.
        if (Delay == 1)
        {
            RippedLeft.color = new Color(1, 1, 1, 0);
            RippedLeft.gameObject.SetActive(true);
            RippedRight.gameObject.SetActive(true);
            RippedRight.color = new Color(1, 1, 1, 0);
            RippedLeft.DOFade(1f, 1f).SetDelay(1f);
            RippedRight.DOFade(1f, 1f).SetDelay(1f);
            RippedLeft.transform.localScale = new Vector3(0f, 1f, 1f);
            RippedRight.transform.localScale = new Vector3(0f, 1f, 1f);
            RippedLeft.transform.DOScale(Vector3.one, 1f).SetEase(Ease.InOutBack).SetDelay(1f);
            RippedRight.transform.DOScale(Vector3.one, 1f).SetEase(Ease.InOutBack).SetDelay(1f);
        }

        // Two 0.3 s yoyo loops make a 0.6 s wobble, which the wait below matches, and the second
        // pull sound is delayed by 0.5 s.
        LeftPage.transform.DOScale(new Vector3(1.2f, 1f, 1f), 0.3f).SetEase(Ease.InOutBounce).SetLoops(2, LoopType.Yoyo);
        RightPage.transform.DOScale(new Vector3(1.2f, 1f, 1f), 0.3f).SetEase(Ease.InOutBounce).SetLoops(2, LoopType.Yoyo);
        MasterAudio.PlaySound("paper_pull");
        MasterAudio.PlaySound("paper_pull", 1f, null, 0.5f);
        yield return new WaitForSeconds(.6f);

        MasterAudio.PlaySound("rip_paper");

        // The halves stretch to double width and, after 0.5 s, slide 1000 units outward from where
        // they are.
        LeftPage.transform.DOScale(new Vector3(2f, 1f, 1f), 1f).SetEase(Ease.InBounce);
        LeftPage.transform.DOLocalMoveX(-1000f, .5f).SetEase(Ease.InSine).SetDelay(.5f).SetRelative();
        RightPage.transform.DOScale(new Vector3(2f, 1f, 1f), 1f).SetEase(Ease.InBounce);
        RightPage.transform.DOLocalMoveX(1000f, .5f).SetEase(Ease.InSine).SetDelay(.5f).SetRelative();
        yield return null;
    }

    /// <summary>
    /// Ripped overlays show exactly where a half is locked, with no tweens.
    /// </summary>
    internal void ShowRasgadoSemAnimacao()
    {
        LeftPage.gameObject.SetActive(LeftPageActive());
        RightPage.gameObject.SetActive(RightPageActive());
        RippedLeft.gameObject.SetActive(!LeftPageActive());
        RippedRight.gameObject.SetActive(!RightPageActive());
    }

    /// <summary>
    /// Crystals from index QtdeShowedAnimation onward start at double size and transparent, so with
    /// 3 shown that is index 3 on. After 0.5 s each new visible crystal fades in at delays of 2, 3,
    /// 4 s and so on, scales back 0.5 s later and thuds at delay + 1. The other crystals are reset
    /// to normal.
    /// </summary>
    public IEnumerator AnimateNewCrystals()
    {
        for (int i = 0; i < Crystals.Count; i++)
        {
            var item = Crystals[i];
            if (CrystalSave.QtdeShowedAnimation < i + 1)
            {
                item.transform.localScale = Vector3.one * 2f;
                item.color = new Color(1f, 1f, 1f, 0);
            }
        }

        yield return new WaitForSeconds(.5f);
        float delay = 2f;

        for (int i = 0; i < Crystals.Count; i++)
        {
            var item = Crystals[i];
            if (item.gameObject.activeSelf && CrystalSave.QtdeShowedAnimation < i + 1)
            {
                item.DOFade(1f, 1f).SetDelay(delay).OnStart(() => MasterAudio.PlaySound("blub"));
                item.transform.DOScale(Vector3.one, 1f).SetDelay(delay + .5f).SetEase(Ease.InOutBack);
                MasterAudio.PlaySound("sfx-stone-hit", 1f, null, delay + 1f);
                delay += 1f;
            }
            else
            {
                item.transform.localScale = Vector3.one;
                item.color = new Color(1, 1, 1, 1);
            }
        }
        // Marked as shown once the tweens are queued, not when they finish, so reopening the book
        // does not replay them.
        CrystalSave.QtdeShowedAnimation = CrystalSave.Qtde;
        // Refreshes paging through Book after the forced page switch.
        Book.instance.DisableEnablePriorNextButtons();
    }

    /// <summary>
    /// Pulses every crystal to 1.2 with an endless yoyo, in place of the pulse it already had.
    /// </summary>
    public void AnimateCrystalsCompleted()
    {
        for (int i = 0; i < Crystals.Count; i++)
        {
            Crystals[i].transform.DORewind();
            Crystals[i].transform.DOKill();
            Crystals[i].transform.DOScale(Vector3.one * 1.2f, 1f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        }
    }
}
