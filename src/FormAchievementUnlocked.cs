/*
 * Popup that announces an unlocked achievement. Show fills the localized title and description and
 * the atlas icon by the achievement's name, slides the panel up, then slides it back down and
 * hides it. It also plays a sound and sends an analytics event.
 */
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class formAchievementUnlocked : MonoBehaviour
{
    public TextMeshProUGUI labelTitle;
    public TextMeshProUGUI labelDescription;
    public Image           Icon;

    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void Show(AchievementSave AchievementSave)
    {
        gameObject.SetActive(true);
        labelTitle.text       = LocalizationManager.GetTranslation(AchievementSave.Name);
        labelDescription.text = LocalizationManager.GetTranslation(AchievementSave.Name + "_desc");
        Icon.sprite           = Main.main.AchievementSpriteAtlas.GetSprite(AchievementSave.Name);

        transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-294, -136);
        // Both tweens start now: the slide up takes 2 s and the slide down waits 5 s, so the panel
        // rests about 3 s before leaving. It is deactivated when it gets back to y -136.
        transform.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-294, 114), 2, false).SetEase(Ease.OutBack);
        transform.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-294, -136), 2, false).SetEase(Ease.InBack).SetDelay(5).OnComplete(() => { gameObject.SetActive(false); });
        DarkTonic.MasterAudio.MasterAudio.PlaySound("sfx_achievementunlocked");

        var eventName = "Achievement Unlocked";
        var parameters = new Dictionary<string, object>();
        parameters.Add("Achievement", AchievementSave.Name);

        Analytics.CustomEvent(eventName, parameters);
    }
}
