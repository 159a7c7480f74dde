/*
 * Runs the closing sequence of the sixth stage's clear. Start picks one of two effects by
 * ContinueFlag and either awards the bomb-stock bonus or hands it to the font. Update then drives
 * whichever branch is active. Without continue, it waits until play is unpaused with input
 * enabled, then scrolls the camera, fades to white, sends the player sprite off to the right and
 * destroys itself at frame 520. With continue, it only waits for the continue effect to vanish.
 */
using UnityEngine;

public class Stage06Clear : BaseGameObject
{
    readonly Vector3 ExplosionPos = new Vector3(320.0f, 0.0f, 0.0f);
    const int CameraMoveStartFrame = 200;
    const int EndFrame = 520;

    [SerializeField] GameObject parentCameraObj;

    [SerializeField] GameObject playerEnd;
    [SerializeField] MoveEffect moveEffect;
    [SerializeField] SpriteRenderer whiteSprite;
    [SerializeField] GameObject cameraLimitObj;

    [SerializeField] GameObject nonContinueEffect;
    [SerializeField] GameObject continueEffect;

    GameObject moveCamera;
    int count;
    bool startFlag;

    // Start is called before the first frame update
    void Start()
    {
        if (GameManager.ContinueFlag == false)
        {
            //　Continueモードではない
            if (nonContinueEffect)
            {
                nonContinueEffect.SetActive(true);
            }

            moveCamera = GameObject.Find(GameManager.CameraName);
            if (moveCamera)
            {
                // Reparenting makes parentCameraObj move along with the scrolling camera.
                parentCameraObj.transform.parent = moveCamera.transform;
            }

            if (SingletonMonoBehaviour<GameManager>.Instance.Player.GetBombStock() == true)
            {
                //　ボムストックボーナス
                SingletonMonoBehaviour<GameManager>.Instance.AddScore(GameManager.BombStockBonus);
            }
        }
        else
        {
            //　Continueモード
            if (continueEffect)
            {
                continueEffect.SetActive(true);

                StageClearFont font = continueEffect.GetComponent<StageClearFont>();

                // In continue mode the bonus is not added here; the font adds it when its bonus
                // text appears.
                if (font && SingletonMonoBehaviour<GameManager>.Instance.Player.GetBombStock() == true)
                {
                    //　ボムストックボーナス
                    font.BonusFlag = true;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (nonContinueEffect.activeSelf)
        {
            if (SingletonMonoBehaviour<GameManager>.Instance.PauseFlag == false && InputController.UpdateFlag == true) 
            {
                //　プレイヤー操作可能
                InputController.UpdateFlag = false;
                startFlag = true;
            }

            // count does not advance until play is unpaused and input was enabled, because this
            // return skips the increment at the end.
            if (startFlag == false)
            {
                return;
            }

            // Fires once: the playerEnd active check stops it repeating, and cameraLimitObj's
            // active state guards the boss-sized explosion the same way.
            if (playerEnd && playerEnd.activeSelf == false && moveCamera
                && moveCamera.transform.localPosition.x >= GameManager.GameScreenWidth) 
            {

                playerEnd.SetActive(true);

                if (moveEffect)
                {
                    moveEffect.SetEffect(300);
                }

                if (cameraLimitObj && cameraLimitObj.activeSelf == false)
                {
                    SingletonMonoBehaviour<EffectManager>.Instance.CreateExplosion(
                    ExplosionPos, EffectManager.ExplosionSize.Boss
                    );
                    cameraLimitObj.SetActive(true);
                }
            }

            if (count >= CameraMoveStartFrame) 
            {
                if (moveCamera)
                {
                    moveCamera.transform.localPosition += Vector3.right * 5;
                }
                if(whiteSprite)
                {
                    Color col = whiteSprite.color;
                    // At 0.007 per frame the white overlay goes opaque after about 143 frames,
                    // around frame 343.
                    col.a += 0.007f;
                    if(col.a > 1.0f)
                    {
                        col.a = 1.0f;
                    }
                    whiteSprite.color = col;
                }
            }

            if (playerEnd && playerEnd.activeSelf == true)
            {
                playerEnd.transform.localPosition += Vector3.right * 12;
            }

            if (count == EndFrame)
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            //　隙間ストーリーへ
            if (continueEffect == false)
            {
                Destroy(this.gameObject);
            }
        }
        count++;
    }
}
