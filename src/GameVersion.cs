/*
 * Turns major, minor and build numbers into display text, and adds a beta label while the major
 * number is zero or below.
 */
using UnityEngine;
[System.Serializable]
public class GameVersion
{

    public int Major = 0;
    public int Minor = 1;
    public int Build = 0;
    public string GameVersionAsText
    {
        get
        {
            // The build part appears only when positive: 1, 2, 0 gives "1.2", while 1, 2, 3 gives
            // "1.2.3".
            if (Build > 0)
            {
                return Major + "." + Minor + "." + Build;
            }
            else
            {
                return Major + "." + Minor;
            }
        }
    }

    public string GameVersionAsTextWithBetaLabel
    {
        get
        {
            if (Major <= 0)
            {
                return GameVersionAsText + " Beta";
            }
            else
            {
                return GameVersionAsText;
            }
        }
    }

}
