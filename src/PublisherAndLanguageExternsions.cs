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
}
