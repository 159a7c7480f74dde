/*
 * Steps a SpriteRenderer through the sprite list, moving one frame on every span Update calls
 * while updateFlag is set. When the index passes the list end, playType picks what happens: wrap
 * to the first sprite, call DestroyAction and destroy the object, freeze on the last sprite, or
 * hide the object and rewind. Set shows the first sprite and reactivates the object, which pairs
 * with Wait.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SimpleSpriteAnime : BaseGameObject 
{
    [SerializeField]
    List<Sprite> spriteList = new List<Sprite>();

    [SerializeField]
    bool updateFlag = true;

    enum PlayType 
    {
        Loop,
        Destroy,
        Stop,
        Wait,
    }

    [SerializeField]
    PlayType playType;

    SpriteRenderer sprite;

    /// <summary>
    /// Counted in Update calls, not seconds: with 8, each sprite stays for 8 calls, but the first
    /// change comes on the ninth.
    /// </summary>
    public int span = 8;

    int timer = 0;  // アニメーションフレームを保持する変数
    int animeCount = 0;  //  スプライトを格納する配列のindexを操作する変数

    public bool UpdateFlag 
    {
        set {updateFlag = value;}
    }


    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if(updateFlag == false) 
        {
            return;
        }

        // フレーム数が一定を超えたらアニメーション
        if(timer >= span) 
        {
            animeCount++; // カウントを増やす

            // リストにあるスプライト数をオーバーしたら
            if(animeCount >= spriteList.Count) 
            {
                switch(playType) {
                    case PlayType.Loop:
                        animeCount = 0;
                        break;
                    case PlayType.Destroy:
                        DestroyAction();
                        Destroy(this.gameObject); // 消す
                        return;
                    case PlayType.Stop:
                        // Returns before the timer reset, so the last sprite stays.
                        return;
                    case PlayType.Wait:
                        // Deactivating stops Update, and the case still shows sprite 0 below.
                        gameObject.SetActive(false);
                        animeCount = 0;
                    break;
                }
            }

            if(sprite != null) 
            {
                sprite.sprite = spriteList[animeCount];    // 画像を変える
            }

            timer = 0; // フレーム計測リセット
        }

        timer++;
    }

    public void Set()
    {
            // spriteがnullならSpriteRendererを取得
            if(!sprite)
            {
                sprite = GetComponent<SpriteRenderer>();
            }

            sprite.sprite = spriteList[0];
            gameObject.SetActive(true);
    }

    protected virtual void DestroyAction() 
    {

    }


}
