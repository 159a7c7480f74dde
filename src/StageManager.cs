/*
 * Runs a stage's timeline frame by frame. Start places the player, hands it the controller and
 * starts the stage music 0.1 seconds later. Update shows the start banner at startTime. Once the
 * enemy script ends, it waits endTime frames, clears enemies and fades the music, then spawns the
 * boss bossCreateTime frames later. The clear banner appears when GameClear is set with no live
 * boss, and CheckStageClear reports when that banner is gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageManager : BaseGameObject
{
    [SerializeField] int startTime = 90;
    [SerializeField] int endTime = 90;
    [SerializeField] int bossCreateTime = 90;
	[SerializeField] Vector3 playerStartPos = Vector3.zero;

	/// <summary>
	/// Protected so StageManagerChallenge can replace it before the delayed play reads it.
	/// </summary>
	[SerializeField] protected BgmManager.BgmType stageBgm = BgmManager.BgmType.Max;
    /// <summary>
    /// Left at Max, the end of the script triggers no fade-out.
    /// </summary>
    [SerializeField] BgmManager.BgmType bossBgm = BgmManager.BgmType.Max;

    [SerializeField] EnemyCreater enemyCreater;
    [SerializeField] GameObject boss;
    [SerializeField] GameObject stageClearObj;

    [SerializeField] PlayerController playerController;

    [SerializeField] bool notEnemyDestroy;

    int startCount;
    int endCount;

    int bossCreateCount;

    GameObject bossWork;


    // Start is called before the first frame update
    protected virtual void Start()
    {
        //　プレイヤー初期位置
        SingletonMonoBehaviour<GameManager>.Instance.Player.transform.localPosition = playerStartPos;
        SingletonMonoBehaviour<GameManager>.Instance.Player.playerController = playerController;


        if (playerController)
        {
            playerController.SetMove(playerStartPos);
        }

        StartCoroutine(DelayBgmPlay());
    }

    IEnumerator DelayBgmPlay()
    {
        yield return new WaitForSeconds(0.1f);
        //　BGM再生
        SingletonMonoBehaviour<BgmManager>.Instance.Play(stageBgm);
    }

    // Update is called once per frame
    void Update()
    {
		if (startTime == startCount)
		{
			//　スタート表示
			SingletonMonoBehaviour<GameManager>.Instance.SetStartFont();
        }

        startCount++;

        if(enemyCreater.EndFlag == true)
        {
            // Bosses set no clear in a challenge: it is cleared once the script's last enemy is gone,
            // and only while its banner has not been shown, so the clear runs once.
            if (GameManager.ChallengeFlag == true && enemyCreater.LastEnemy == false
                && stageClearObj && stageClearObj.activeSelf == false)
            {
                SingletonMonoBehaviour<GameManager>.Instance.GameClear = true;
            }

            // Example with endTime 90: before endCount reaches 90 it only counts up; on the frame
            // it equals 90 the cleanup runs once and endCount moves to 91, so from then on only
            // bossCreateCount advances and the boss spawns when it reaches bossCreateTime.
            if (endCount >= endTime)
            {
                if (endCount == endTime)
                {
                    //　BGMフェードアウト
                    if (bossBgm != BgmManager.BgmType.Max)
                    {
                        SingletonMonoBehaviour<BgmManager>.Instance.SetFadeout(100);
                    }

                    if (notEnemyDestroy == false)
                    {
                        //　敵・弾消去
                        SingletonMonoBehaviour<GameManager>.Instance.DestroyAllEnemy();
                        SingletonMonoBehaviour<GameManager>.Instance.DestroyAllEnemyBullet();
                    }

                    endCount++;
                }


                // Without a boss prefab nothing spawns, so bossWork stays null and the clear check
                // below can pass as soon as GameClear is set.
                if (boss && bossCreateCount == bossCreateTime)
                {
                    SingletonMonoBehaviour<BgmManager>.Instance.Play(bossBgm);

                    bossWork = Instantiate(boss);
                    bossWork.transform.parent = SingletonMonoBehaviour<GameManager>.Instance.EnemyParent.transform;
                }

                bossCreateCount++;
            }
            else
            {
                endCount++;
            }
        }

        // bossWork == false holds both before the boss spawns and after Unity destroys it; the
        // banner's active state keeps this block to one run.
        if (SingletonMonoBehaviour<GameManager>.Instance.GameClear == true && bossWork == false
            && stageClearObj && stageClearObj.activeSelf == false)
        {
            if (GameManager.ChallengeFlag == false && SingletonMonoBehaviour<GameManager>.Instance.Player.GetBombStock() == true)
            {
                //　ボムストックボーナス
                StageClearFont font = stageClearObj.GetComponent<StageClearFont>();
                if (font)
                {
                    font.BonusFlag = true;
                }
            }
            
            stageClearObj.SetActive(true);


            SingletonMonoBehaviour<BgmManager>.Instance.SetFadeout(300);
        }
    }

    /// <summary>
    /// True once the clear banner object has been destroyed, which Unity reports as null.
    /// </summary>
    public bool CheckStageClear()
    {
        return (stageClearObj == null);
    }

    protected void SetEnemyCreater(EnemyCreater creater)
    {
        enemyCreater = creater;
    }
}
