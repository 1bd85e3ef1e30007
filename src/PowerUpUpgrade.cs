/*
 * Fills and shows the upgrade dialog for one LevelPowerUp and handles the purchase. Show stores
 * the power-up in PowerUp and sets the texts, price, level markers and next-level help image from
 * its saved level. Buy later reads that same PowerUp to pick the price, then either deducts coins
 * and raises the level or plays a short not-enough-coins animation. An upgrade from level 1 costs
 * PriceToUpgrade1, and an upgrade from any other level costs PriceToUpgrade2.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DigitalRuby.ThunderAndLightning;
using TMPro;

public class PowerUpUpgrade : MonoBehaviour
{
    public TextMeshProUGUI labelTitle;
    public TextMeshProUGUI labelDescription;
    public TextMeshProUGUI labelPrice;
    public TextMeshProUGUI labelLevel;
    public RectTransform Level1;
    public RectTransform Level2;
    public RectTransform Level3;
    public RectTransform btBuy;
    public RectTransform Coin;
    public RectTransform NeedMoreCoins;
    public LightningBoltShapeSphereScript Raio;
    public Image Image;
    public RectTransform HelpWand2;
    public RectTransform HelpWand3;
    public RectTransform HelpStake2;
    public RectTransform HelpStake3;
    public RectTransform HelpTorch2;
    public RectTransform HelpTorch3;
    public RectTransform HelpHammer2;
    public RectTransform HelpHammer3;
    public RectTransform PowerUpImage;
    [Header("Runtime")] 
    public LevelPowerUp PowerUp;
    void Start()
    {
    
    }

    void Update()
    {
        
    }

    public void Buy()
    {
        // The price rule is repeated for the check, the coin effect and the deduction: level 1
        // uses PriceToUpgrade1, and any other level uses PriceToUpgrade2. For example, with 300
        // coins at level 1 and a PriceToUpgrade1 of 200, the player keeps 100 and the power-up
        // goes to level 2.
        if (Main.main.player.SaveData.Coin >= (PowerUp.PowerUpSave.Level == 1
            ? PowerUp.PriceToUpgrade1
            : PowerUp.PriceToUpgrade2))
        {
            CoinUse.Spawn((PowerUp.PowerUpSave.Level == 1
                ? PowerUp.PriceToUpgrade1
                : PowerUp.PriceToUpgrade2), btBuy.transform.position);
            
          Main.main.player.SaveData.Coin -= (PowerUp.PowerUpSave.Level == 1
                ? PowerUp.PriceToUpgrade1
                : PowerUp.PriceToUpgrade2);
          // The level is raised only after the price has been chosen and deducted, because the
          // price depends on the old level.
          PowerUp.PowerUpSave.Level++;
            PowerUp.ControlLevelUnlock();
            Dialogs.CloseDialog(this.gameObject);
            DarkTonic.MasterAudio.MasterAudio.PlaySound("sfx_use_coin");
            DarkTonic.MasterAudio.MasterAudio.PlaySound("sfx-coins");
            PowerUp.PowerUpSave.Tokens = 1000;
            Achievements.GetAchievementSave("achiev_04", 1).SetQtde(1);
        }
        else
        {
            // Not enough coins: the first Button found among the children is disabled so the
            // player cannot trigger Buy again during the animation, and the final OnComplete
            // re-enables it.
            GetComponentInChildren<Button>().interactable = false;
            Coin.transform.DOScale(new Vector3(0, 0, 1), 0.2f);
            DarkTonic.MasterAudio.MasterAudio.PlaySound("sfx-needmorecoins");
            NeedMoreCoins.transform.localScale = new Vector3(0f, 0, 1);
            NeedMoreCoins.gameObject.SetActive(true);
            // NeedMoreCoins grows from zero over 0.5 s and holds. The next tween, delayed 1 s from
            // this moment, shrinks it over 0.5 s, so the sequence takes 1.5 s before the coin icon
            // is restored.
            NeedMoreCoins.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
            NeedMoreCoins.transform.DOScale(new Vector3(0, 0, 1), 0.5f).SetEase(Ease.InBack).SetDelay(1).OnComplete(
                () =>
                {
                    NeedMoreCoins.gameObject.SetActive(false);
                    Coin.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
                    GetComponentInChildren<Button>().interactable = true;
                });

        }
    }

    /// <summary>
    /// The Level2 marker appears from saved level 1 and the Level3 marker from level 2. labelLevel
    /// formats the localized upgrade text with the target level, which is 2 from level 1 and 3
    /// otherwise, and Raio's radius is 2 or 5 by the same rule.
    /// </summary>
    public void Show(LevelPowerUp _PowerUp)
    {
        PowerUp = _PowerUp;
        Level2.gameObject.SetActive(PowerUp.PowerUpSave.Level >= 1);
        Level3.gameObject.SetActive(PowerUp.PowerUpSave.Level >= 2);
        labelPrice.text = PowerUp.PowerUpSave.Level == 1
            ? PowerUp.PriceToUpgrade1.ToString()
            : PowerUp.PriceToUpgrade2.ToString();
        labelLevel.SetText(I2.Loc.LocalizationManager.GetTranslation("upgrade"),(PowerUp.PowerUpSave.Level==1 ?2: 3));
        Image.sprite = _PowerUp.Sprite;
        Raio.Radius = PowerUp.PowerUpSave.Level == 1 ? 2 : 5;
        switch (PowerUp.PowerUp)
        {
            case LevelPowerUps.Wand:
                labelTitle.text = I2.Loc.LocalizationManager.GetTranslation("wand_upgrade");
                // The description key is the base name plus the current level, for example
                // help_wand_upgrade1 at level 1.
                labelDescription.text = I2.Loc.LocalizationManager.GetTranslation("help_wand_upgrade" +PowerUp.PowerUpSave.Level);
                HelpHammer2.gameObject.SetActive(false);
                HelpHammer3.gameObject.SetActive(false);
                HelpStake2.gameObject.SetActive(false);
                HelpStake3.gameObject.SetActive(false);
                HelpTorch2.gameObject.SetActive(false);
                HelpTorch3.gameObject.SetActive(false);
                // In the Wand, Torch, Stake and Hammer cases, only that tool's next-level help
                // image is shown: the 2 image at level 1, the 3 image at level 2, and neither at
                // any other level. Every other help image is hidden.
                HelpWand2.gameObject.SetActive(PowerUp.PowerUpSave.Level == 1);
                HelpWand3.gameObject.SetActive(PowerUp.PowerUpSave.Level == 2);
                PowerUpImage.anchoredPosition = new Vector2(-161f,-151);
                break;
            case LevelPowerUps.Torch:
                labelTitle.text = I2.Loc.LocalizationManager.GetTranslation("torch_upgrade");
                labelDescription.text = I2.Loc.LocalizationManager.GetTranslation("help_torch_upgrade" +PowerUp.PowerUpSave.Level);
                HelpHammer2.gameObject.SetActive(false);
                HelpHammer3.gameObject.SetActive(false);
                HelpStake2.gameObject.SetActive(false);
                HelpStake3.gameObject.SetActive(false);
                HelpTorch2.gameObject.SetActive(PowerUp.PowerUpSave.Level == 1);
                HelpTorch3.gameObject.SetActive(PowerUp.PowerUpSave.Level == 2);
                HelpWand2.gameObject.SetActive(false);
                HelpWand3.gameObject.SetActive(false);
                PowerUpImage.anchoredPosition = new Vector2(-161f,-151);
                break;
            case LevelPowerUps.Stake:
                labelTitle.text = I2.Loc.LocalizationManager.GetTranslation("stake_upgrade");
                labelDescription.text = I2.Loc.LocalizationManager.GetTranslation("help_stake_upgrade" +PowerUp.PowerUpSave.Level);
                HelpHammer2.gameObject.SetActive(false);
                HelpHammer3.gameObject.SetActive(false);
                HelpStake2.gameObject.SetActive(PowerUp.PowerUpSave.Level == 1);
                HelpStake3.gameObject.SetActive(PowerUp.PowerUpSave.Level == 2);
                HelpTorch2.gameObject.SetActive(false);
                HelpTorch3.gameObject.SetActive(false);
                HelpWand2.gameObject.SetActive(false);
                HelpWand3.gameObject.SetActive(false);
                PowerUpImage.anchoredPosition = new Vector2(-161f,-151);
                break;
            // Whirlwind and Lightning have no help images, so all of them are hidden and the
            // power-up image moves to x 0 instead of -161.
            case LevelPowerUps.Whirlwind:
                labelTitle.text = I2.Loc.LocalizationManager.GetTranslation("whirlwind_upgrade");
                labelDescription.text = I2.Loc.LocalizationManager.GetTranslation("help_whirlwind_upgrade" +PowerUp.PowerUpSave.Level);
                HelpHammer2.gameObject.SetActive(false);
                HelpHammer3.gameObject.SetActive(false);
                HelpStake2.gameObject.SetActive(false);
                HelpStake3.gameObject.SetActive(false);
                HelpTorch2.gameObject.SetActive(false);
                HelpTorch3.gameObject.SetActive(false);
                HelpWand2.gameObject.SetActive(false);
                HelpWand3.gameObject.SetActive(false);
                PowerUpImage.anchoredPosition = new Vector2(0f,-151);
                break;
            case LevelPowerUps.Hammer:
                labelTitle.text = I2.Loc.LocalizationManager.GetTranslation("hammer_upgrade");
                labelDescription.text = I2.Loc.LocalizationManager.GetTranslation("help_hammer_upgrade" +PowerUp.PowerUpSave.Level);
                HelpHammer2.gameObject.SetActive(PowerUp.PowerUpSave.Level == 1);
                HelpHammer3.gameObject.SetActive(PowerUp.PowerUpSave.Level == 2);
                HelpStake2.gameObject.SetActive(false);
                HelpStake3.gameObject.SetActive(false);
                HelpTorch2.gameObject.SetActive(false);
                HelpTorch3.gameObject.SetActive(false);
                HelpWand2.gameObject.SetActive(false);
                HelpWand3.gameObject.SetActive(false);
                PowerUpImage.anchoredPosition = new Vector2(-161f,-151);
                break;
            case LevelPowerUps.Lightning:
                labelTitle.text = I2.Loc.LocalizationManager.GetTranslation("lightning_upgrade");
                labelDescription.text = I2.Loc.LocalizationManager.GetTranslation("help_lightning_upgrade" +PowerUp.PowerUpSave.Level);
                HelpHammer2.gameObject.SetActive(false);
                HelpHammer3.gameObject.SetActive(false);
                HelpStake2.gameObject.SetActive(false);
                HelpStake3.gameObject.SetActive(false);
                HelpTorch2.gameObject.SetActive(false);
                HelpTorch3.gameObject.SetActive(false);
                HelpWand2.gameObject.SetActive(false);
                HelpWand3.gameObject.SetActive(false);
                PowerUpImage.anchoredPosition = new Vector2(0f,-151);
                break;
            // Any other LevelPowerUps value throws before the dialog is shown, with PowerUp
            // already set to it.
            default:
                throw new ArgumentOutOfRangeException();
        }
        Dialogs.ShowDialog(this.gameObject);
    }
}
