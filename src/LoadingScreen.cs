/*
 * Loads a scene through an intermediate "loading" scene. The static LoadLevel records the target
 * and fades to black, then switches to that scene. There, Awake picks a default target if none was
 * set, and Start runs the LoadScene coroutine. The coroutine fades in the loading UI, starts an
 * async load with activation held back, fills the bar, fades out, and calls ExitNow to release the
 * new scene. Update keeps the particle tints and the front canvas matched to the main canvas alpha
 * each frame.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class LoadingScreen : MonoBehaviour
{    
    /// <summary>
    /// These statics survive scene changes: LoadLevel sets them before the loading scene exists,
    /// and Awake reads LevelToLoad inside it.
    /// </summary>
    public static string LevelToLoad = "";
    public static bool LoadingNow = false;
    public static string LasttLevelLoaded = "";
    public static string NeedBackTo = "";
    private AsyncOperation async;
    public Loading Loading;
    public void Awake()
    {
        if (LevelToLoad == "")
        {
            LevelToLoad = Main.main.Config.HaveCrossPromotion()?"crosspromotion":"mainmenu";
        }
        // Loading must be assigned here because OnEnable runs before Start and reads it.
        Loading = Main.main.Loading;
    }
    void Start()
    {       
        MasterAudio.ChangePlaylistByName("Ambience", "Night");
        MasterAudio.FadeAllPlaylistsToVolume(1, 1);
        Resources.UnloadUnusedAssets();                
        StartCoroutine(LoadScene());
    }
    public void ExitNow()
    {        
        Loading.FillBar.fillAmount = 0;
        Main.main.BlockedUITickCount = 0.5f;
        LoadingNow = false;
        // Lets the held scene finish activating and replace this one. async is only set once
        // LoadScene has started the load, so ExitNow must not run before that point.
        async.allowSceneActivation = true;       
        Main.main.FadeOutBlack();
        Dialogs.CloseModals();
        Main.main.BlockedUITickCount = 0f;
    }
    public void OnEnable()
    {
        Loading.CanvasGroup.alpha = 0;
        Loading.CanvasGroupFront.alpha = 0;
    
    }
    public static void LoadLevel(string _Level)
    {
        // The "credits" scene is never recorded as the last level loaded.
        if (_Level!="credits") LoadingScreen.LasttLevelLoaded = _Level;                     
        LoadingScreen.LoadingNow = true;
        LevelToLoad = _Level;
        Main.main.SetBlockedUITickCount(100);
        Dialogs.Modals.Clear();
        LevelToLoad = _Level;
        // The switch to "loading" happens only after the fade to black, and is skipped if that
        // scene is already active.
        Main.main.FadeInBlack(()=> { if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "loading") UnityEngine.SceneManagement.SceneManager.LoadScene("loading", UnityEngine.SceneManagement.LoadSceneMode.Single); });
        Main.main.BlackFront.GetComponentInChildren<Animator>().SetTrigger("Stop");

    }
    public void Update()
    {       
        // Particles reach 70% of the canvas alpha; at alpha 0.5 their tint alpha is 0.35.
        Loading.ParticleSystemRenderer.material.SetColor("_TintColor", new Color(1, 1, 1, 0.7f * Loading.CanvasGroup.alpha));
        Loading.ParticleSystemRenderer2.material.SetColor("_TintColor", new Color(1, 1, 1, 0.7f * Loading.CanvasGroup.alpha));
        Loading.ParticleHaloRenderer.material.SetColor("_TintColor", new Color(1, 1, 1, 0.7f * Loading.CanvasGroup.alpha));
        Loading.CanvasGroupFront.alpha = Loading.CanvasGroup.alpha;
    }
    IEnumerator LoadScene()
    {
        Loading.Black.color = new Color(0, 0, 0, 0);
        Loading.CanvasGroup.DOFade(1, 0.5f);
        Loading.ParticleSystem.Play();
        Loading.ParticleHalo.transform.localPosition = new Vector3(-273f,-17.2f,0);
        Loading.ParticleHalo.Play();
        Loading.ParticleHalo.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        Loading.Black.DOFade(0.5f,0.5f);                
        yield return new WaitForSeconds(0.5f);               
        async=UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(LoadingScreen.LevelToLoad,UnityEngine.SceneManagement.LoadSceneMode.Single);
        // Unity holds progress at 0.9 while activation is disallowed, so the first loop stops at
        // 0.9 rather than 1.
        async.allowSceneActivation = false;
        Main.main.BlackFront.GetComponentInChildren<Animator>().SetTrigger("Animate");
       
        float i = 0f;
        while (i<0.9f)
        {
            // The bar advances 0.01 per step only while it trails the real progress, and each step
            // waits at least 0.01 s, so reaching 0.9 takes at least 90 steps.
            if (i < async.progress) i += 0.01f;
            Loading.FillBar.fillAmount = i;
            // The halo follows the fill: x = 527 * i - 273 gives -273 at i = 0 and 254 at i = 1.
            Loading.ParticleHalo.transform.localPosition = new Vector3(527 * i- 273f, -17.2f, 0);
            yield return new WaitForSeconds(0.01f);
        }
        // The last tenth fills on a timer without waiting on the load.
        while (i < 1)
        {
            i += 0.01f;
            Loading.FillBar.fillAmount = i;
            Loading.ParticleHalo.transform.localPosition = new Vector3(527 * i - 273f, -17.2f, 0);
            yield return new WaitForSeconds(0.01f);
        }               

        Loading.ParticleHalo.Stop();
        Loading.ParticleHalo.transform.localPosition = new Vector3(-273f, -17.2f, 0);
        Loading.ParticleHalo.gameObject.SetActive(false);
        Loading.Black.DOFade(0,0.5f);                    
        Loading.CanvasGroup.DOFade(0,0.5f).SetDelay(0.5f);
        // This wait covers the 0.5 s black fade and the canvas fade that starts 0.5 s later.
        yield return new WaitForSeconds(1);
        ExitNow();         
    }
}
