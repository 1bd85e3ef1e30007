/*
 * A power-up button on the level bar: which power-up it is, the player's saved state of it, and the
 * coins each upgrade costs. It shows only while the power-up is unlocked; ending a drag puts it
 * down.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelPowerUp : MonoBehaviour
{
    [Header("Config")]
    public LevelPowerUps PowerUp;
    public int    PriceToUpgrade1 = 200;
    public int    PriceToUpgrade2 = 400;
    public Sprite Sprite;

    [Header("Runtime")]
    public PowerUpSave PowerUpSave;

    void Awake()
    {
        PowerUpSave = Main.main.player.GetPowerUpSave(PowerUp);
    }

    void Start()
    {
        ControlLevelUnlock();
    }

    public void ControlLevelUnlock()
    {
        gameObject.SetActive(PowerUpSave.Unlocked);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (LevelPowerUpBar.instance.ActivePowerUp == this)
            LevelPowerUpBar.instance.ActivePowerUp = null;
    }
}
