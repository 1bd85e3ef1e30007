/*
 * Holds two shared static lists: the languages the game offers, with automatic detection first,
 * and the sales sites it can be built for.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PublisherAndLanguageExternsions
{
    public static List<GameLanguage> ListLanguages = new List<GameLanguage>() { GameLanguage.AutoDetect, GameLanguage.English, GameLanguage.French, GameLanguage.German, GameLanguage.Spanish, GameLanguage.Dutch, GameLanguage.Italian, GameLanguage.Portuguese};
    public static List<Publisher> SitePublishers = new List<Publisher>() {Publisher.GarriTix,Publisher.BigFish, Publisher.GameHouse, Publisher.SAD, Publisher.IWIN, Publisher.Alawar,Publisher.Immanitas, Publisher.Wildtangent, Publisher.Intenium  };

    /// <summary>
    /// The language's name as the localization sources name it; AutoDetect gives the system language.
    /// </summary>
    public static string AsLanguageName(this GameLanguage language) =>
        language == GameLanguage.AutoDetect ? Application.systemLanguage.ToString() : language.ToString();

    /// <summary>
    /// Two-letter code that names the external translation sheet, for example "fr" for French.
    /// </summary>
    public static string AsLanguageCode(this GameLanguage language)
    {
        switch (language.AsLanguageName())
        {
            case "French": return "fr";
            case "German": return "de";
            case "Spanish": return "es";
            case "Dutch": return "nl";
            case "Italian": return "it";
            case "Portuguese": return "pt";
            default: return "en";
        }
    }
}
