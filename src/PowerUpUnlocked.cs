/*
 * Shows a localized unlock hint placed relative to a power-up's button on LevelPowerUpBar. Its
 * arrow appears only after the dialog's fade-in finishes, and the arrow fades out before the
 * dialog closes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class PowerUpUnlocked : MonoBehaviour
{
    public TextMeshProUGUI labelText;
    public GameObject Char2;
    public GameObject Char3;
    public ArrowHelp Arrow;
    public RectTransform Mask;
    void Start()
    {

    }

    void Update()
    {
    }
    /// <summary>
    /// Char 2 or 3 picks which character object is shown; any other value hides both. Lightning
    /// uses fixed positions, while other kinds sit 250 below their button's y with the arrow at the
    /// given offsets.
    /// </summary>
    public void Show(string helpTag, LevelPowerUps powerup, int Char, float ArrowOffSetY = 0, float ArrowOffSetX = 500f)
    {
        labelText.text = I2.Loc.LocalizationManager.GetTranslation(helpTag);
        Char2.gameObject.SetActive(Char == 2);
        Char3.gameObject.SetActive(Char == 3);
        if (powerup == LevelPowerUps.Lightning)
        {
            transform.position = new Vector3(this.transform.position.x, -470f, this.transform.position.z);
            Arrow.transform.localPosition = new Vector3(470f, -110f, -10);
        }
        else
        {
            transform.position = new Vector3(this.transform.position.x, LevelPowerUpBar.instance.GetPowerUp(powerup).transform.position.y - 250, this.transform.position.z);
           Arrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(ArrowOffSetX, ArrowOffSetY);
        }

        // Calls GetPowerUp here even for Lightning, so any kind shown without a LevelPowerUpList
        // entry raises a NullReferenceException.
        Mask.transform.position = LevelPowerUpBar.instance.GetPowerUp(powerup).transform.position;
        Arrow.gameObject.SetActive(false);
        Dialogs.ShowDialog(GetComponent<Dialog>(), 2,ShowDialogEffect.Fade,()=>
        {
           Arrow.Show(Arrow.transform.position,Arrow.GetComponent<ArrowHelp>().Offset,Vector3.zero);
        });
    }

    /// <summary>
    /// Passes 0.5 to SetBlockedUITickCount, the same length as the arrow fade; the popup is
    /// deactivated and the dialog closed only in the fade's OnComplete.
    /// </summary>
    public void Close()
    {
         Main.main.SetBlockedUITickCount(0.5f);
        DG.Tweening.DOTween.ToAlpha(() => Arrow.GetComponent<Image>().color, x =>
            Arrow.GetComponent<Image>().color = x, 0, 0.5f).OnComplete(() =>
        {
            gameObject.SetActive(false);
         Dialogs.CloseDialog(GetComponent<Dialog>());
        });
    }
    public void OnDisable()
    {
        print("Disable");
    }
}
