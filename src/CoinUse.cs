/*
 * Coins spent: floats the amount up from the button that spent them.
 */
using UnityEngine;

public static class CoinUse
{
    public static void Spawn(int coins, Vector3 position)
    {
        ScoreEffect.Float("-" + coins, position);
    }
}
