/*
 * The languages the game offers; AutoDetect takes the system language.
 */
public enum GameLanguage
{
    AutoDetect, English, French, German, Spanish, Dutch, Italian, Portuguese
}
