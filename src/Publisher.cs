/*
 * The stores and sites a build can be made for.
 */
public enum Publisher
{
    GarriTix, BigFish, GameHouse, SAD, IWIN, Alawar, Immanitas, Wildtangent, Intenium, Steam,
    WindowsStore, WindowsStoreFull, iOSFree, iOSFull, GoogleAndroidFree, GoogleAndroidFull, AmazonAndroidFree, AmazonAndroidFull
}
