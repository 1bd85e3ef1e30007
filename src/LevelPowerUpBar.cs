/*
 * Tracks which power-up is selected on the bar. Each frame it rebuilds TokensAfetados, the list of
 * board tokens that power-up would hit around the token under the pointer. Each LevelPowerUp in
 * LevelPowerUpList carries a tool kind and a saved level, and the level sets the reach. The Wand,
 * Torch, Stake and Hammer cases take the focused token alone at level 1, add its Coluna neighbors
 * at level 2 and add its Linha neighbors at level 3. Lightning instead takes a shuffled share of
 * the tokens that share the focused token's TokenID. The static instance, set in Awake, lets
 * PowerUpUnlocked find a power-up's button through GetPowerUp.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelPowerUpBar: MonoBehaviour
{
    /******************************************
      Power Up List
    *******************************************/
     public static LevelPowerUpBar instance;
    
     /// <summary>
     /// Tokens the active power-up would affect from the current TokenEmFoco. Update rebuilds it
     /// whenever the hovered token changes and clears it on every frame that has no power-up
     /// active. The Linha - 1 neighbor is inserted at index 0, so at level 3 the order is Linha -
     /// 1, focus, Coluna - 1, Coluna + 1, Linha + 1, for whichever of them qualify.
     /// </summary>
     public List<Token> TokensAfetados = new List<Token>();
     public List<LevelPowerUp> LevelPowerUpList = new List<LevelPowerUp>();
     /// <summary>
     /// Tested with Unity's object truthiness, so a destroyed LevelPowerUp counts as no active
     /// power-up.
     /// </summary>
     public LevelPowerUp ActivePowerUp;
     /// <summary>
     /// Linear scan that returns the first entry whose PowerUp matches, or null when none does;
     /// GetPowerUp below runs the same scan.
     /// </summary>
     public LevelPowerUp getLevelPowerUp(LevelPowerUps _PowerUp)
     {
         foreach (var b in LevelPowerUpList)
             if (b.PowerUp == _PowerUp)
                 return b;
         return null;
     }
     /// <summary>
     /// The hovered token from which the current TokensAfetados was built. It is compared with
     /// Board.board.TokenMouseOver so the list is rebuilt only when the hovered token changes. It
     /// is cleared while no power-up is active, so activating one over a token builds the list.
     /// </summary>
     public Token TokenEmFoco;
     public CanvasGroup Help;
     public TMPro.TextMeshProUGUI HelpDescription;
     
     void Awake(){
        instance = this;
     }
     void Start()
     {
     }
     void Update()
     {
        // Clearing on every frame means no stale targets remain once ActivePowerUp is cleared.
        if (!ActivePowerUp)
        {
            TokensAfetados.Clear();
            TokenEmFoco = null;
        }

        // With cheats enabled, pressing U unlocks every entry and steps its level through 1, 2, 3
        // and back to 1. For example, a saved level 3 becomes 4 and is reset to 1, while a level 0
        // becomes 1.
        if (Main.main.isCheatEnabled() && Input.GetKeyDown(KeyCode.U))
        {
            foreach (var b in LevelPowerUpList)
            {
                b.PowerUpSave.Unlocked = true;
                b.PowerUpSave.Level++;
                if (b.PowerUpSave.Level > 3)
                    b.PowerUpSave.Level = 1;
                // Activates the entry's object and has it run ControlLevelUnlock against the new
                // level.
                b.gameObject.SetActive(true);
                b.ControlLevelUnlock();
            }
        }
        
        
        
        // Rebuilds only while a power-up is active and the hovered token differs from the last
        // one. The list is cleared first, so if nothing is hovered it stays empty.
        if (Board.board.TokenMouseOver != TokenEmFoco && ActivePowerUp)
        {
            TokensAfetados.Clear();
            TokenEmFoco = Board.board.TokenMouseOver;
            if (TokenEmFoco)
            {
                // Each case tests the focused token first; if the focused token does not qualify,
                // no neighbors are examined.
                switch (ActivePowerUp.PowerUp)
                {
                    // Wand accepts plain TipoToken.Token pieces whose PresoPattern is Nothing.
                    // Level 2 adds the same-Linha tokens at Coluna - 1 and Coluna + 1 that pass
                    // the same test. Level 3 adds the same-Coluna tokens at Linha - 1 and Linha +
                    // 1.
                    case LevelPowerUps.Wand:
                    {
                        if (TokenEmFoco.Info.TipoToken == TipoToken.Token && TokenEmFoco.PresoPattern == TabObstacle.Nothing)
                        {
                            TokensAfetados.Add(TokenEmFoco);
                            if (ActivePowerUp.PowerUpSave.Level >= 2)
                            {
                                // Each lookup result is null-checked before use, so a null result
                                // adds nothing.
                                Token token = Board.board.
                                    BoardTokenInColunaLinha(TokenEmFoco.Position.Coluna - 1,
                                        TokenEmFoco.Position.Linha);
                                if (token != null && token.Info.TipoToken == TipoToken.Token &&
                                    token.PresoPattern == TabObstacle.Nothing)
                                    TokensAfetados.Add(token);
                                token = Board.board.
                                    BoardTokenInColunaLinha(TokenEmFoco.Position.Coluna + 1,
                                        TokenEmFoco.Position.Linha);
                                if (token != null && token.Info.TipoToken == TipoToken.Token &&
                                    token.PresoPattern == TabObstacle.Nothing)
                                    TokensAfetados.Add(token);
                            }

                            // This block runs in addition to the level 2 block, not instead of it,
                            // giving up to five tokens.
                            if (ActivePowerUp.PowerUpSave.Level >= 3)
                            {
                                Token token = Board.board.
                                    BoardTokenInColunaLinha(TokenEmFoco.Position.Coluna,
                                        TokenEmFoco.Position.Linha - 1);
                                if (token != null && token.Info.TipoToken == TipoToken.Token &&
                                    token.PresoPattern == TabObstacle.Nothing)
                                    TokensAfetados.Insert(0, token);
                                token = Board.board.
                                    BoardTokenInColunaLinha(TokenEmFoco.Position.Coluna,
                                        TokenEmFoco.Position.Linha + 1);
                                if (token != null && token.Info.TipoToken == TipoToken.Token &&
                                    token.PresoPattern == TabObstacle.Nothing)
                                    TokensAfetados.Add(token);
                            }
                        }
                    }
                        break;
                    // Torch has the same reach as Wand but accepts only Token-type pieces whose
                    // PresoPattern is Web, for the focus and for each neighbor.
                    case LevelPowerUps.Torch:
                    {
                        if (TokenEmFoco.Info.TipoToken == TipoToken.Token &&
                            TokenEmFoco.PresoPattern == TabObstacle.Web)
                        {
                            TokensAfetados.Add(TokenEmFoco);
                            if (ActivePowerUp.PowerUpSave.Level >= 2)
                            {
                                Token token = Board.board.
                                    BoardTokenInColunaLinha(TokenEmFoco.Position.Coluna - 1,
                                        TokenEmFoco.Position.Linha);
                                if (token != null && token.Info.TipoToken == TipoToken.Token &&
                                    token.PresoPattern == TabObstacle.Web)
                                    TokensAfetados.Add(token);
                                token = Board.board.
                                    BoardTokenInColunaLinha(TokenEmFoco.Position.Coluna + 1,
                                        TokenEmFoco.Position.Linha);
                                if (token != null && token.Info.TipoToken == TipoToken.Token &&
                                    token.PresoPattern == TabObstacle.Web)
                                    TokensAfetados.Add(token);
                            }

                            if (ActivePowerUp.PowerUpSave.Level >= 3)
                            {
                                Token token = Board.board.
                                    BoardTokenInColunaLinha(TokenEmFoco.Position.Coluna,
                                        TokenEmFoco.Position.Linha - 1);
                                if (token != null && token.Info.TipoToken == TipoToken.Token &&
                                    token.PresoPattern == TabObstacle.Web)
                                    TokensAfetados.Insert(0, token);
                                token = Board.board.
                                    BoardTokenInColunaLinha(TokenEmFoco.Position.Coluna,
                                        TokenEmFoco.Position.Linha + 1);
                                if (token != null && token.Info.TipoToken == TipoToken.Token &&
                                    token.PresoPattern == TabObstacle.Web)
                                    TokensAfetados.Add(token);
                            }
                        }
                    }
                        break;
                    // Stake accepts TipoToken.Imp whatever its PresoPattern, with the same level
                    // 1, 2 and 3 reach.
                    case LevelPowerUps.Stake:
                    {
                        if (TokenEmFoco.Info.TipoToken == TipoToken.Imp)
                        {
                            TokensAfetados.Add(TokenEmFoco);
                            if (ActivePowerUp.PowerUpSave.Level >= 2)
                            {
                                Token token = Board.board.
                                    BoardTokenInColunaLinha(TokenEmFoco.Position.Coluna - 1,
                                        TokenEmFoco.Position.Linha);
                                if (token != null && token.Info.TipoToken == TipoToken.Imp)
                                    TokensAfetados.Add(token);
                                token = Board.board.
                                    BoardTokenInColunaLinha(TokenEmFoco.Position.Coluna + 1,
                                        TokenEmFoco.Position.Linha);
                                if (token != null && token.Info.TipoToken == TipoToken.Imp)
                                    TokensAfetados.Add(token);
                            }

                            if (ActivePowerUp.PowerUpSave.Level >= 3)
                            {
                                Token token = Board.board.
                                    BoardTokenInColunaLinha(TokenEmFoco.Position.Coluna,
                                        TokenEmFoco.Position.Linha - 1);
                                if (token != null && token.Info.TipoToken == TipoToken.Imp)
                                    TokensAfetados.Insert(0, token);
                                token = Board.board.
                                    BoardTokenInColunaLinha(TokenEmFoco.Position.Coluna,
                                        TokenEmFoco.Position.Linha + 1);
                                if (token != null && token.Info.TipoToken == TipoToken.Imp)
                                    TokensAfetados.Add(token);
                            }
                        }
                    }
                        break;
                    // Hammer accepts Rock, Gate, or any TipoToken whose enum value lies between
                    // Portal1 and Portal4 inclusive, so the range test depends on the enum's
                    // declared order. The same test is repeated for each neighbor.
                    case LevelPowerUps.Hammer:
                    {
                        if (TokenEmFoco.Info.TipoToken == TipoToken.Rock ||
                            TokenEmFoco.Info.TipoToken == TipoToken.Gate ||
                            (TokenEmFoco.Info.TipoToken >= TipoToken.Portal1 &&
                             TokenEmFoco.Info.TipoToken <= TipoToken.Portal4))
                        {
                            TokensAfetados.Add(TokenEmFoco);
                            if (ActivePowerUp.PowerUpSave.Level >= 2)
                            {
                                Token token = Board.board.
                                    BoardTokenInColunaLinha(TokenEmFoco.Position.Coluna - 1,
                                        TokenEmFoco.Position.Linha);
                                if (token != null)
                                    if (token.Info.TipoToken == TipoToken.Rock ||
                                        token.Info.TipoToken == TipoToken.Gate ||
                                        (token.Info.TipoToken >= TipoToken.Portal1
                                       && token.Info.TipoToken <= TipoToken.Portal4))
                                        TokensAfetados.Add(token);
                                token = Board.board.
                                    BoardTokenInColunaLinha(TokenEmFoco.Position.Coluna + 1,
                                        TokenEmFoco.Position.Linha);
                                if (token != null)
                                    if (token.Info.TipoToken == TipoToken.Rock ||
                                        token.Info.TipoToken == TipoToken.Gate ||
                                        (token.Info.TipoToken >= TipoToken.Portal1
                                       && token.Info.TipoToken <= TipoToken.Portal4))
                                        TokensAfetados.Add(token);
                            }

                            if (ActivePowerUp.PowerUpSave.Level >= 3)
                            {
                                Token token = Board.board.
                                    BoardTokenInColunaLinha(TokenEmFoco.Position.Coluna,
                                        TokenEmFoco.Position.Linha - 1);
                                if (token != null)
                                    if (token.Info.TipoToken == TipoToken.Rock ||
                                        token.Info.TipoToken == TipoToken.Gate ||
                                        (token.Info.TipoToken >= TipoToken.Portal1
                                       && token.Info.TipoToken <= TipoToken.Portal4))
                                        TokensAfetados.Insert(0, token);
                                token = Board.board.
                                    BoardTokenInColunaLinha(TokenEmFoco.Position.Coluna,
                                        TokenEmFoco.Position.Linha + 1);
                                if (token != null)
                                    if (token.Info.TipoToken == TipoToken.Rock ||
                                        token.Info.TipoToken == TipoToken.Gate ||
                                        (token.Info.TipoToken >= TipoToken.Portal1
                                       && token.Info.TipoToken <= TipoToken.Portal4))
                                        TokensAfetados.Add(token);
                            }
                        }
                    }
                        break;
                    // Lightning needs a plain, unobstructed focused token. It then collects every
                    // token in Board.board.TokenList that has the same TokenID and passes the same
                    // test, and that set includes the focused token itself.
                    case LevelPowerUps.Lightning:
                        if (TokenEmFoco.Info.TipoToken == TipoToken.Token && TokenEmFoco.PresoPattern == TabObstacle.Nothing)
                        {
                            foreach (var token in Board.board.TokenList)
                            {
                                if (token != null && token.TokenID == TokenEmFoco.TokenID &&
                                    token.Info.TipoToken == TipoToken.Token &&
                                    token.PresoPattern == TabObstacle.Nothing)
                                    TokensAfetados.Add(token);
                            }

                            // After the shuffle, the front of the list is dropped: level 1 removes
                            // Count / 2 tokens, level 2 removes (int)(Count * 0.3) and level 3
                            // keeps all. With 10 matches, level 1 keeps 5 and level 2 keeps 7;
                            // with a single match, level 1 removes 1 / 2 = 0.
                            GameUtils.Shuffle<Token>(TokensAfetados);
                            if (ActivePowerUp.PowerUpSave.Level == 1)
                                TokensAfetados.RemoveRange(0, (TokensAfetados.Count / 2));
                            else if (ActivePowerUp.PowerUpSave.Level == 2)
                                TokensAfetados.RemoveRange(0, (int)(TokensAfetados.Count * 0.3f));
                            // If the shuffle put the focused token in the removed part, it is
                            // appended again, so the list can end one longer than the kept share,
                            // for example 6 of 10 at level 1.
                            if (!TokensAfetados.Contains(TokenEmFoco))
                                TokensAfetados.Add(TokenEmFoco);
                        }
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Returns the first LevelPowerUpList entry of the given kind, or null. PowerUpUnlocked.Show
    /// dereferences the result directly, so every kind it is shown for needs an entry here.
    /// </summary>
    public LevelPowerUp GetPowerUp(LevelPowerUps powerup)
    {
        foreach (var b in LevelPowerUpList)
            if (b.PowerUp == powerup)
                return b;
        return null;
    }
}
