/*
 * A level button on the map. The button of the player's current level becomes the active one that
 * the map scrolls to; hovering a button shows that level's details.
 */
using UnityEngine;

public class MapLevel : MonoBehaviour
{
    public static MapLevel ActiveMapLevelButton;

    public int Level;

    void Start()
    {
        if (Level == Main.main.player.SaveData.Level)
            ActiveMapLevelButton = this;
    }

    public void OnMouseEnter()
    {
        Map.instance.ShowLevelInfo(Main.main.player.SaveData.LevelInfo(Level), transform.position);
    }

    public void OnMouseExit()
    {
        Map.instance.HideLevelInfo();
    }
}
