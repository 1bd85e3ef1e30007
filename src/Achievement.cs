/*
 * One row in an achievements list. On Start it binds to the saved AchievementSave named after its
 * configured sprite. A coroutine then refreshes its texts, icon tint, check mark and progress once
 * per second.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class Achievement : MonoBehaviour
{
    [Header("Editor")]
    public Image Image;

    public TextMeshProUGUI labelTitle;
    public TextMeshProUGUI labelDescription;
    public TextMeshProUGUI labelProgress;
    public TextMeshProUGUI labelCompleted;
    public Image           Check;
    public Image           Fundo;
    [Header("Config")]
    public Sprite Sprite;
    [Header("Runtime")]
    public string AchievementName;

    public AchievementSave AchievementSave = null;

    void Start()
    {
        // The background tint is applied to this object's own Image, replacing any value set in
        // the inspector.
        Fundo = GetComponent<Image>();

        AchievementName = Sprite.name;

        // The sprite name is the achievement key. An existing save entry is returned unchanged, so
        // the target of 1 applies only when no entry exists yet.
        AchievementSave = Achievements.GetAchievementSave(AchievementName, 1);

        Image.sprite                      = Sprite;
        labelTitle.text                   = LocalizationManager.GetTranslation(Sprite.name);
        labelDescription.text             = LocalizationManager.GetTranslation(Sprite.name + "_desc");
        labelProgress.gameObject.SetActive(true);
        labelCompleted.gameObject.SetActive(false);
        Check.gameObject.SetActive(false);

        StartCoroutine(UpdateInfo());
    }

    // Quando ativado, começa o processo
    public void OnEnable()
    {
        StartCoroutine(UpdateInfo());
    }

    // Quando desativado, interrompe o processo
    public void OnDisable()
    {
        StopCoroutine(UpdateInfo());
    }

    public IEnumerator UpdateInfo()
    {
        // Texts are read again on each pass, so a language change shows within a second.
        while (true)
        {
            labelTitle.text       = LocalizationManager.GetTranslation(AchievementName);
            labelDescription.text = LocalizationManager.GetTranslation(AchievementName + "_desc");

            Check.gameObject.SetActive(AchievementSave.Completed);
            Check.gameObject.SetActive(AchievementSave.Completed);
            // Incomplete achievements show a dimmed icon (25% grey at 40% alpha) and progress such
            // as "3/10"; completed ones show the check mark and the completed label on a grey
            // background.
            Image.color = AchievementSave.Completed ? Color.white : new Color(0.25f, 0.25f, 0.25f, 0.4f);

            labelProgress.gameObject.SetActive(!AchievementSave.Completed);
            labelCompleted.gameObject.SetActive(AchievementSave.Completed);
            labelProgress.SetText("{0}/{1}", AchievementSave.Qtde, AchievementSave.QtdeMax);
            Fundo.color = (AchievementSave.Completed ? new Color32(150, 150, 150, 255) : new Color32(0, 0, 0, 104));

            // WaitForSeconds uses scaled time, so the refresh rate follows Time.timeScale.
            yield return new WaitForSeconds(1);
        }
    }
}
