/*
 * Drives the spellbook dialog. On enable it picks one of three modes from map and save flags. It
 * then shows crystal progress on each element page and, for elements that reached 20 crystals,
 * plays or restores the move of the amulet onto the last page. Pages 0–3 hold earth, air, water
 * and fire, and BookPages[4] holds the amulets. The current page is kept in
 * SaveData.ActivePageBook as a 1-based number that paging and the animations keep in step with
 * ActivePage, and DisableEnablePriorNextButtons recomputes navigation from it.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Book : MonoBehaviour
{
    public RectTransform btPrior, btNext;
    public BookPage ActivePage;

    public Image Witch, AmuletFire, AmuletAir, AmuletWater, AmuletEarth,
        AmuletFire_LastPage, AmuletAir_LastPage, AmuletWater_LastPage, AmuletEarth_LastPage,
        AmuletAnim;

    [Header("Config")]
    public List<BookPage> BookPages = new List<BookPage>();

    /// <summary>
    /// Set in Awake, so the last Book to run Awake is the one that BookPage.AnimateNewCrystals
    /// reaches through this field.
    /// </summary>
    public static Book instance;

    void Awake()
    {
        instance = this;
        // The witch and the flying amulet copy stay hidden until the scripted sequences turn them
        // on.
        Witch.gameObject.SetActive(false);
        AmuletAnim.gameObject.SetActive(false);
    }
    private void Start()
    {
    }

    private void OnEnable()
    {
        Main.main.player.SaveData.GetCrystalSave("crystal_earth");
        Main.main.player.SaveData.GetCrystalSave("crystal_air");
        Main.main.player.SaveData.GetCrystalSave("crystal_water");
        Main.main.player.SaveData.GetCrystalSave("crystal_fire");

        // Every page is hidden first, so only the pages chosen below end up visible.
        foreach (var item in BookPages)
        {
            item.gameObject.SetActive(false);
        }
        // Every page is activated because the sequence tears them all, and LeftPageActive returns
        // true while NeedRasgarBook is set, so each half shows.
        if (Map.instance.NeedRasgarBook)
        {
            foreach (var item in BookPages)
            {
                item.gameObject.SetActive(true);
            }
            CheckCrystals();
            StartCoroutine(RasgaPaginas());
        }
        else
        {
            // Once the book has been torn, the saved page is restored with its ripped overlays and
            // no paging.
            if (Main.main.player.SaveData.BookRasgado)
            {
                // ActivePageBook is 1-based, so page 1 is BookPages[0].
                ActivePage = BookPages[Main.main.player.SaveData.ActivePageBook - 1];
                ActivePage.gameObject.SetActive(true);
                BookPages[Main.main.player.SaveData.ActivePageBook - 1].ShowRasgadoSemAnimacao();
                btPrior.gameObject.SetActive(false);
                btNext.gameObject.SetActive(false);
                CheckCrystals();        
            }
            else
            {
                btPrior.gameObject.SetActive(true);
                btNext.gameObject.SetActive(true);

                ActivePage = BookPages[Main.main.player.SaveData.ActivePageBook - 1];
                ActivePage.gameObject.SetActive(false);
                ActivePage = BookPages[Main.main.player.SaveData.ActivePageBook - 1];
                ActivePage.gameObject.SetActive(true);

                CheckCrystals();        
            }
        }
        // Runs after every branch and recomputes both buttons from ActivePageBook.
        DisableEnablePriorNextButtons();

    }
    private bool ShowingCrystalCompleted;
    /// <summary>
    /// Walks every saved crystal entry. With 20 or more crystals and AnimateIfNeeded true, a first
    /// completion plays any pending crystal animation and starts the amulet sequence, and a later
    /// visit rebuilds the finished state at once. Below 20, or with AnimateIfNeeded false, the
    /// element's amulets are hidden and only new crystals animate. Example: earth with Qtde 20 and
    /// ShowedBookAnimation false goes to BookPages[0], then to
    /// CrystalCompletedAnimation(AmuletEarth, AmuletEarth_LastPage, 0).
    /// </summary>
    public void CheckCrystals(bool AnimateIfNeeded=true)
    {
        foreach (var item in Main.main.player.SaveData.CrystalFoundList)
        {
            if (item.Qtde >= 20 && AnimateIfNeeded)
            {
                if (!item.ShowedBookAnimation)
                {
                    // The flag is set before the coroutines start, so reopening the book takes the
                    // restore branch instead of replaying.
                    item.ShowedBookAnimation = true;
                    if (item.Name == "crystal_earth")
                    {
                        CheckAnimateCrystals(item, BookPages[0]);

                        StartCoroutine(CrystalCompletedAnimation(AmuletEarth, AmuletEarth_LastPage, 0));
                    }
                    if (item.Name == "crystal_air")
                    {
                        CheckAnimateCrystals(item, BookPages[1]);

                        StartCoroutine(CrystalCompletedAnimation(AmuletAir, AmuletAir_LastPage, 1));
                    }
                    if (item.Name == "crystal_water")
                    {
                        CheckAnimateCrystals(item, BookPages[2]);

                        StartCoroutine(CrystalCompletedAnimation(AmuletWater, AmuletWater_LastPage, 2));
                    }
                    if (item.Name == "crystal_fire")
                    {
                        CheckAnimateCrystals(item, BookPages[3]);

                        StartCoroutine(CrystalCompletedAnimation(AmuletFire, AmuletFire_LastPage, 3));
                    }
                }
                else
                {
                    // Restores the result without animation: the amulet sits on the last page and
                    // pulses, its slot and frame on the element page are hidden, and that page's
                    // crystals pulse. The pulse of an earlier opening is rewound and killed first.
                    if (item.Name == "crystal_earth")
                    {
                        AmuletEarth_LastPage.gameObject.SetActive(true);
                        AmuletEarth.gameObject.SetActive(false);
                        AmuletEarth.transform.parent.gameObject.SetActive(false);
                        BookPages[0].AnimateCrystalsCompleted();
                        AmuletEarth_LastPage.transform.DORewind();
                        AmuletEarth_LastPage.transform.DOKill();
                        AmuletEarth_LastPage.transform.DOScale(Vector3.one * 1.1f, 1f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
                    }
                    if (item.Name == "crystal_air")
                    {
                        AmuletAir_LastPage.gameObject.SetActive(true);
                        AmuletAir.gameObject.SetActive(false);
                        AmuletAir.transform.parent.gameObject.SetActive(false);
                        BookPages[1].AnimateCrystalsCompleted();
                        AmuletAir_LastPage.transform.DORewind();
                        AmuletAir_LastPage.transform.DOKill();
                        AmuletAir_LastPage.transform.DOScale(Vector3.one * 1.1f, 1f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
                    }
                    if (item.Name == "crystal_water")
                    {
                        AmuletWater_LastPage.gameObject.SetActive(true);
                        AmuletWater.gameObject.SetActive(false);
                        AmuletWater.transform.parent.gameObject.SetActive(false);
                        BookPages[2].AnimateCrystalsCompleted();
                        AmuletWater_LastPage.transform.DORewind();
                        AmuletWater_LastPage.transform.DOKill();
                        AmuletWater_LastPage.transform.DOScale(Vector3.one * 1.1f, 1f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
                    }
                    if (item.Name == "crystal_fire")
                    {
                        AmuletFire_LastPage.gameObject.SetActive(true);
                        AmuletFire.gameObject.SetActive(false);
                        AmuletFire.transform.parent.gameObject.SetActive(false);
                        BookPages[3].AnimateCrystalsCompleted();
                        AmuletFire_LastPage.transform.DORewind();
                        AmuletFire_LastPage.transform.DOKill();
                        AmuletFire_LastPage.transform.DOScale(Vector3.one * 1.1f, 1f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
                    }
                }
            }
            else
            {
                if (item.Name == "crystal_earth")
                {
                    AmuletEarth_LastPage.gameObject.SetActive(false);
                    AmuletEarth.gameObject.SetActive(false);
                    CheckAnimateCrystals(item, BookPages[0]);
                }
                if (item.Name == "crystal_air")
                {
                    AmuletAir_LastPage.gameObject.SetActive(false);
                    AmuletAir.gameObject.SetActive(false);
                    CheckAnimateCrystals(item, BookPages[1]);
                }
                if (item.Name == "crystal_water")
                {
                    AmuletWater_LastPage.gameObject.SetActive(false);
                    AmuletWater.gameObject.SetActive(false);
                    CheckAnimateCrystals(item, BookPages[2]);
                }
                if (item.Name == "crystal_fire")
                {
                    AmuletFire_LastPage.gameObject.SetActive(false);
                    AmuletFire.gameObject.SetActive(false);
                    CheckAnimateCrystals(item, BookPages[3]);
                }
            }
        }
    }
    /// <summary>
    /// Switches to the element page and animates only when more crystals were collected than were
    /// last shown, for example Qtde 5 with QtdeShowedAnimation 3. That page also becomes the saved
    /// 1-based page.
    /// </summary>
    private void CheckAnimateCrystals(CrystalSave crystalSave, BookPage _BookPage)
    {
        if (crystalSave.QtdeShowedAnimation < crystalSave.Qtde)
        {
            ActivePage.gameObject.SetActive(false);
            ActivePage = _BookPage;
            ActivePage.gameObject.SetActive(true);
            StartCoroutine(_BookPage.AnimateNewCrystals());
            Main.main.player.SaveData.ActivePageBook = BookPages.IndexOf(_BookPage) + 1;
        }
    }
    /// <summary>
    /// Starts on the last page and fades the witch in by tweening Desintegration from 1 to 0 over 2
    /// s. It then tears the pages from last to first, each one 2.5 s after the previous. With five
    /// pages the tear delays are 1, 3.5, 6, 8.5 and 11 s, and the wait after the loop is 13.5 s.
    /// The witch then dissolves out, the dialog closes and Map is notified.
    /// </summary>
    IEnumerator RasgaPaginas()
    {
        ActivePage = BookPages[BookPages.Count - 1];
        ActivePage.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);

        Witch.gameObject.SetActive(true);
        MasterAudio.PlaySound("sfx_teleport");
        Witch.GetComponent<_2dxFX_DesintegrationFX>().Desintegration = 1f;
        DOTween.To(() => Witch.GetComponent<_2dxFX_DesintegrationFX>().Desintegration, x => Witch.GetComponent<_2dxFX_DesintegrationFX>().Desintegration = x, 0f, 2f);

        yield return new WaitForSeconds(2f);

        btPrior.gameObject.SetActive(false);
        btNext.gameObject.SetActive(false);

        float Delay = 1f;
        for (int i = BookPages.Count - 1; i >= 0; i--)
        {
            var item = BookPages[i];
            item.gameObject.SetActive(true);
            // Only the first page torn gets Delay 1, which ArrancaPagina uses to fade in the
            // ripped overlays.
            item.ArrancaPaginas(Delay);
            Delay += 2.5f;
        }
        yield return new WaitForSeconds(Delay);

        MasterAudio.PlaySound("sfx_teleport");
        Witch.GetComponent<_2dxFX_DesintegrationFX>().Desintegration = 0f;
        DOTween.To(() => Witch.GetComponent<_2dxFX_DesintegrationFX>().Desintegration, x => Witch.GetComponent<_2dxFX_DesintegrationFX>().Desintegration = x, 1f, 2f);
        yield return new WaitForSeconds(2f);

        Dialogs.CloseDialog(gameObject);
        // Cleared only at the end, so LeftPageActive keeps treating every half as open while the
        // pages tear.
        Map.instance.NeedRasgarBook = false;
        Map.instance.TerminouRasgarBook();
    }

    /// <summary>
    /// Runs for one element index (0–3). It shows that page and waits 4 s, then bounces a copy of
    /// the amulet in AmuletAnim and flies it to a fixed anchored position. After 3 s it switches to
    /// BookPages[4] and moves the copy onto the CrystalLastPage slot over 2 s. On impact the real
    /// image replaces the copy and pulses, and the last page becomes the saved page.
    /// </summary>
    IEnumerator CrystalCompletedAnimation(Image Crystal, Image CrystalLastPage, int BookPage)
    {
        Main.main.SetBlockedUITickCount(4);

        //mostra o livro no ultimo cristal coletado
        ActivePage.gameObject.SetActive(false);
        ActivePage = BookPages[BookPage];
        ActivePage.gameObject.SetActive(true);
        // Buttons follow the forced page switch so paging matches what is shown.
        Main.main.player.SaveData.ActivePageBook = BookPage + 1;
        instance.DisableEnablePriorNextButtons();
        yield return new WaitForSeconds(4f);

        MasterAudio.PlaySound("sfx_task_completed");
        MasterAudio.PlaySound("sfx_amulet_sparkle");
        ShowingCrystalCompleted = true;
        // The image on the last page stays hidden until the copy lands on it.
        CrystalLastPage.gameObject.SetActive(false);
        AmuletAnim.gameObject.SetActive(true);
        // The copy takes the sprite and screen position of the element amulet, so it starts
        // exactly over it.
        AmuletAnim.sprite = Crystal.sprite;
        AmuletAnim.transform.localScale = Vector3.one;
        AmuletAnim.SetNativeSize();
        AmuletAnim.transform.position = Crystal.transform.position;
        AmuletAnim.transform.DOScale(Vector3.one * 1.2f, 1f).SetEase(Ease.OutBounce);
        AmuletAnim.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-15, 325f), 2f).SetDelay(1f);

        Crystal.gameObject.SetActive(false);
        // The amulet's frame on the element page fades out as the copy lifts away.
        Crystal.transform.parent.GetComponent<Image>().DOFade(0f, .5f);
        yield return new WaitForSeconds(3f);

        //mostra a ultima pagina 
        ActivePage.gameObject.SetActive(false);                                
        ActivePage = BookPages[4];
        ActivePage.gameObject.SetActive(true);
        AmuletAnim.transform.DOMove(CrystalLastPage.transform.position, 2f);
        AmuletAnim.transform.DOScale(Vector3.one, 2f).SetEase(Ease.InBack);
        Main.main.player.SaveData.ActivePageBook = BookPages.IndexOf(ActivePage) + 1;
        instance.DisableEnablePriorNextButtons();
        yield return new WaitForSeconds(2f);

        MasterAudio.PlaySound("sfx_impact");

        CrystalLastPage.gameObject.SetActive(true);
        AmuletAnim.gameObject.SetActive(false);
        ShowingCrystalCompleted = false;

        // IndexOf(BookPages[4]) + 1 gives saved page 5.
        Main.main.player.SaveData.ActivePageBook = BookPages.IndexOf(ActivePage) + 1;
        ActivePage.AnimateCrystalsCompleted();
        instance.DisableEnablePriorNextButtons();
        CrystalLastPage.transform.DOScale(Vector3.one * 1.1f, 1f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);

    }

    void Update()
    {
        
    }

    public void UpdateBook()
    {
        foreach (var page in BookPages)
            page.UpdateCrystals();
    }

    /// <summary>
    /// Because ActivePageBook is 1-based, BookPages[ActivePageBook] is the next page, and the book
    /// advances only if that page's left half is unlocked. Example: on page 2 it checks
    /// BookPages[2] and, if allowed, shows it as page 3.
    /// </summary>
    public void NextPage()
    {
        if (Main.main.player.SaveData.ActivePageBook < BookPages.Count)
        {
            if (BookPages[Main.main.player.SaveData.ActivePageBook].LeftPageActive())
            {
                ActivePage.gameObject.SetActive(false);

                Main.main.player.SaveData.ActivePageBook = Main.main.player.SaveData.ActivePageBook + 1;
                ActivePage = BookPages[Main.main.player.SaveData.ActivePageBook - 1];

                ActivePage.gameObject.SetActive(true);
            }
        }
        DisableEnablePriorNextButtons();

    }
    public void OnDisable()
    {
        // Started on Map because a coroutine cannot run on a GameObject that is being deactivated.
        Map.instance.StartCoroutine(Map.instance.DelayedShowDialog());
    }
    /// <summary>
    /// Going back needs no unlock check and stops only at page 1.
    /// </summary>
    public void PriorPage()
    {
        if (Main.main.player.SaveData.ActivePageBook > 1)
        {

            ActivePage.gameObject.SetActive(false);

            Main.main.player.SaveData.ActivePageBook = Main.main.player.SaveData.ActivePageBook - 1;
            ActivePage = BookPages[Main.main.player.SaveData.ActivePageBook - 1];
          
            ActivePage.gameObject.SetActive(true);

        }
        DisableEnablePriorNextButtons();

    }
    /// <summary>
    /// Prior shows above page 1, and Next needs a following page whose left half is unlocked. The
    /// count check short-circuits first, so on page 5 of 5 BookPages[5] is never indexed. A torn
    /// book shows neither.
    /// </summary>
    public void DisableEnablePriorNextButtons()
    {
        btPrior.gameObject.SetActive(!Main.main.player.SaveData.BookRasgado && Main.main.player.SaveData.ActivePageBook > 1);
        btNext.gameObject.SetActive(!Main.main.player.SaveData.BookRasgado && Main.main.player.SaveData.ActivePageBook < BookPages.Count 
            && BookPages[Main.main.player.SaveData.ActivePageBook].LeftPageActive());
    }
}
