/*
 * The level's board: the tokens laid out in columns and rows, the level's settings (spiders and
 * how often they throw), its statistics, its status and the token under the pointer. Start counts
 * the webs and the free tokens, which the spiders' webs then change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Board : MonoBehaviour
{
    public static Board board;

    [Header("Config")]
    public BoardInfo Info = new BoardInfo();

    [Header("Runtime")]
    public BoardStatus     Status;
    public BoardStatistics Statistics = new BoardStatistics();
    public List<Token>     TokenList  = new List<Token>();
    public Token           TokenMouseOver;
    public int             TotalCurrentWebs;
    public int             TotalTokensLivres;

    void Awake()
    {
        board = this;
    }

    void Start()
    {
        foreach (var token in TokenList)
        {
            if (token.PresoPattern == TabObstacle.Web)
                TotalCurrentWebs++;
            else if (token.Info.TipoToken == TipoToken.Token)
                TotalTokensLivres++;
        }
    }

    public Token RandomToken()
    {
        return TokenList[UnityEngine.Random.Range(0, TokenList.Count)];
    }

    /// <summary>
    /// The token at a column and row, or null off the board.
    /// </summary>
    public Token BoardTokenInColunaLinha(int coluna, int linha)
    {
        return TokenList.Find(token => token.Position.Coluna == coluna && token.Position.Linha == linha);
    }

    /// <summary>
    /// The board is drawn on the interface canvas itself, so a position there is already a board position.
    /// </summary>
    public Vector3 InterfaceToBoardPos(Vector3 position)
    {
        return position;
    }

    [Serializable]
    public class BoardInfo
    {
        public int Spiders;
        public int SpidersMovements;
    }

    [Serializable]
    public class BoardStatistics
    {
        public int Movements;
        public int Score;
    }
}
