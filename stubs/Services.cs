/*
 * Stand-ins for the services that are not rebuilt here: MyIAPManager (the in-app store; nothing can
 * be bought, so the game stays locked), HeyzapAdsControl (the ad network) and RateControl (the
 * store page with the maker's other games). Each records what it was asked in Engine.Log.
 */
using UnityEngine;

public class MyIAPManager
{
    public MyIAPManager() => Engine.Record("store: connected, no purchase");
}

public static class HeyzapAdsControl
{
    public static void ShowAds() => Engine.Record("ads: show ad");
}

public static class RateControl
{
    public static void ShowMoreGames() => Engine.Record("store: show more games");
}
