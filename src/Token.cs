/*
 * A piece on the board: what it is, where it sits, the obstacle that holds it, and whether it is
 * moving, swapping, dying or blocked. TempoParado counts the seconds it has rested. Hovering it
 * makes it the board's TokenMouseOver.
 */
using System;
using UnityEngine;

public class Token : MonoBehaviour
{
    [Header("Config")]
    public TokenInfo Info = new TokenInfo();
    public int TokenID;

    [Header("Runtime")]
    public TokenPosition Position = new TokenPosition();
    public TabObstacle PresoPattern;
    public int   EmMovimento;
    public float TempoParado;
    public Token FazendoSwapCom;
    public bool  Morrendo;
    public bool  Blocked;
    public string BlockedBy = "";

    void Update()
    {
        TempoParado = EmMovimento > 0 ? 0 : TempoParado + Time.deltaTime;
    }

    public void SetBlocked(string reason)
    {
        Blocked = true;
        BlockedBy = reason;
    }

    public void OnMouseEnter()
    {
        Board.board.TokenMouseOver = this;
    }

    public void OnMouseExit()
    {
        if (Board.board.TokenMouseOver == this)
            Board.board.TokenMouseOver = null;
    }

    [Serializable]
    public class TokenInfo
    {
        public TipoToken TipoToken;
    }

    [Serializable]
    public class TokenPosition
    {
        public int Coluna;
        public int Linha;
    }
}
