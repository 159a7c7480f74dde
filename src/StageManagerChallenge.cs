/*
 * Before the base setup runs, activates the enemy script chosen by ChallengeNum, if the list has
 * one, and switches to lastChallengeBgm from challenge index 9 on.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageManagerChallenge : StageManager
{
    [SerializeField] List<EnemyCreater> enemyCreaterList = new List<EnemyCreater>();
    [SerializeField] BgmManager.BgmType lastChallengeBgm = BgmManager.BgmType.Boss01;

    protected override void Start()
    {
        if (enemyCreaterList.Count > GameManager.ChallengeNum)
        {
            SetEnemyCreater(enemyCreaterList[GameManager.ChallengeNum]);
            enemyCreaterList[GameManager.ChallengeNum].gameObject.SetActive(true);
        }

        if(GameManager.ChallengeNum >= 9)
        {
            stageBgm = lastChallengeBgm;
        }


        base.Start();
    }
}
