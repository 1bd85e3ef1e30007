/*
 * Runs one board spider that shows or hides itself each frame by comparing the level's spider
 * count with AranhaNumero, and throws a web every set number of player moves. A throw picks a
 * random idle token, blocks it at once, and flies a pooled web sprite onto it; when the flight
 * ends, the token becomes a web obstacle and the board counters are updated. Between throws the
 * spider sways on a random timer. Hovering over it with a level-3-or-higher Torch power-up burns
 * it, which stops further throws and hides it after a few seconds.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
using com.ootii.Messages;
using DarkTonic.MasterAudio;
public class Spider : MonoBehaviour
{
    [Header("Config")]
    public int AranhaNumero;
    public SpriteRenderer Sprite;
    public GameObject Fire;
    public GameObject Smoke;
    [Header("Runtime")]
    public bool Balancando;
    public float NextBalancada;
    public int UltimaCuspida;
    public bool Dead;
    /// <summary>
    /// Holds every enabled spider: OnEnable adds it and OnDisable removes it, so hidden or burned
    /// spiders drop out of the list.
    /// </summary>
    public static List<Spider> SpiderList = new List<Spider>();
    void OnEnable()
    {
        SpiderList.Add(this);
    }
    void OnDisable()
    {
        SpiderList.Remove(this);
    }
    public void OnMouseEnter()
    {
        if (
            LevelPowerUpBar.instance.ActivePowerUp!=null&&
            LevelPowerUpBar.instance.ActivePowerUp.PowerUpSave.PowerUp==LevelPowerUps.Torch
            && LevelPowerUpBar.instance.ActivePowerUp.PowerUpSave.Level>=3
            )
        {           
            Burn();
            ScoreEffect.Spawn(500, transform.position);
            Achievements.GetAchievementSave("achiev_12").PlusOne();
        }
    }
    public void Burn()
    {
        // Dead stops later throws in CospeTeia, while the object stays active until the 4-second
        // delayed call hides it, after the 2-second sprite fade.
        Dead = true;
        MasterAudio.PlaySound("sfx-spider");
        MasterAudio.PlaySound("sfx_fireburn");
        if (LevelPowerUpBar.instance.ActivePowerUp)
        {
            // Zeroing the active power-up's tokens and calling OnEndDrag with no event data spends
            // the Torch on this burn.
            LevelPowerUpBar.instance.ActivePowerUp.PowerUpSave.Tokens = 0;
            LevelPowerUpBar.instance.ActivePowerUp.OnEndDrag(null);
        }
        Fire.gameObject.SetActive(true);
        Smoke.gameObject.SetActive(true);
        Sprite.DOFade(0, 2f);
        DOVirtual.DelayedCall(4f, () => gameObject.SetActive(false));
    }
    public void OnMouseExit()
    {
        
    }
    void Start()
    {
        Balancando = false;
        // Random.Range with ints excludes the maximum, so the first sway comes after 1 to 4 whole
        // seconds and later sways 5 to 14 seconds after the previous one ends.
        NextBalancada = UnityEngine.Random.Range(1,5);    
        Sprite=GetComponent<SpriteRenderer>();
    }
    void Update()
    {
        // Once this hides the object, Update no longer runs on it, so it cannot show itself again
        // from here.
        gameObject.SetActive(Board.board.Info.Spiders>=AranhaNumero);
        // With SpidersMovements 3 and the last throw at move 6, the next throw fires at move 9.
        // UltimaCuspida advances even when the spider is dead or no web is thrown.
        if(Board.board.Status==BoardStatus.bsPlaying && Board.board.Statistics.Movements>=UltimaCuspida+ Board.board.Info.SpidersMovements)
        {
            UltimaCuspida = Board.board.Statistics.Movements;          
            CospeTeia();
        }
        if (!Balancando)
        {
            NextBalancada -= Time.deltaTime;
            if (NextBalancada <0)
            {
                Balancando = true;
                // The three tweens run one after another through their delays: to -25 degrees by
                // 1.6 s, to +25 by 4.8 s, and back to 0 by 6.4 s.
                transform.DOLocalRotate(new Vector3(0, 0, -25), 1.6f).SetEase(Ease.InOutSine);
                transform.DOLocalRotate(new Vector3(0, 0, 25), 3.2f).SetDelay(1.6f).SetEase(Ease.InOutSine);
                transform.DOLocalRotate(new Vector3(0, 0, 0), 1.6f).SetDelay(4.8f).SetEase(Ease.InOutSine).OnComplete(() => Balancando = false);
                NextBalancada = UnityEngine.Random.Range(5, 15);
            }
        }
    }
    void CospeTeia()
    {
        if (Dead) return;
        Token Token = Board.board.RandomToken();
        int cont=0;
        // Draws up to 10 more random tokens, looking for one that is not moving, has rested over
        // 0.5 s, and is not swapping, dying or blocked, and gives up the throw once 10 are drawn.
        while ((Token.EmMovimento>0 || Token.TempoParado<=0.5f ||Token.FazendoSwapCom!=null || Token.Morrendo || Token.Blocked) && cont<10)
        {
            Token = Board.board.RandomToken();
            cont++;
        }
        if (cont>=10)
        {
            return;
        }
        if (Token)
        {
            float delay = UnityEngine.Random.Range(0.0f, 1f);
            // Blocking at once keeps later throws from choosing this token while the web is in
            // flight. The completion callback clears Blocked after setting the web pattern.
            Token.SetBlocked("SpiderWeb");
            MasterAudio.PlaySound("web_throw", 1,null, delay);
            Transform Teia = PathologicalGames.PoolManager.Pools["BoardItems"].Spawn("Teia",Board.board.InterfaceToBoardPos(transform.position.Translate(0, -60, 0)),transform.rotation);
            Teia.transform.localScale = new Vector3(0,0,1);
            Teia.transform.DOScale(Vector3.one,0.5f).SetEase(Ease.OutBack).SetDelay(delay);
            Teia.transform.DOMove(Token.transform.position, 1f).SetEase(Ease.InOutSine).SetDelay(delay);
            // When the spin ends, the token gets the web obstacle, the board's web count rises,
            // its free-token count falls, and the web sprite returns to the pool.
            Teia.transform.DOLocalRotate(new Vector3(0,0,720),1f,RotateMode.FastBeyond360).SetEase(Ease.InOutSine).SetDelay(delay).OnComplete(()=> { Token.PresoPattern = TabObstacle.Web; Board.board.TotalCurrentWebs++; Board.board.TotalTokensLivres--; Token.Blocked = false; PathologicalGames.PoolManager.Pools["BoardItems"].Despawn(Teia); });
            // The hit sound plays 0.7 s after the shared random delay, just before the 1-second
            // flight lands.
            MasterAudio.PlaySound("web_hit", 1, null, 0.7f+delay);
        }        
    }
}
