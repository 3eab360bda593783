/*
 * Spawns enemy waves from a list of wave IDs and steps through that list. StartGame picks the list
 * by run mode, and LoadStartWave spawns the first wave. Each wave gets a new container under this
 * manager, which Update moves downward, and pooled enemies are spawned into it at configured local
 * transforms. The next wave is scheduled 1 second later, either when every tracked enemy has been
 * recycled or, outside boss waves, after 30 seconds. LoadNextWave also counts down invincibility
 * and enters reward spaces. When the list runs out it triggers the win, steps back in endless
 * mode, or loops to the start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;

public class CreateEnemyManager:MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can use it only after this component has awoken.
    /// </summary>
    public static CreateEnemyManager Instance = null;

    /// <summary>
    /// TestIDList:用于测试时的创建
    /// TestLevel：用于测试关卡
    /// TextWujing：用于测试无尽
    /// Run:游戏运行时的模式
    /// </summary>
    public enum RunModel { TestIDList, TestLevel, TextWujing,Run }
    /// <summary>
    /// In TestIDList mode StartGame leaves waveIdList as set in the inspector.
    /// </summary>
    public RunModel runModel;//用于测试时的创建

    public int curLevel;
    /// <summary>
    /// Index of the next wave to load; it goes up after each load.
    /// </summary>
    public int waveIndex;
    public List<string> waveIdList = new List<string>();//每个关卡的波次ID列表
    public float waveTransMoveSpeed = 4;//波次容器的初始移动速度

    //波次容器列表,承载一波内的敌人容器
    public List<Transform> waveTransList = new List<Transform>();
    //当前波的敌人列表
    public List<BaseEnemy> curWaveEnemy = new List<BaseEnemy>();

    public bool isWujingModel;//当前是否是无尽模式
    public int invincibleWaveCount;//当前无敌状态剩余的波数
    //无敌的特效界面
    public GameObject invincibleGO;

    /// <summary>
    /// Counts every enemy spawned; nothing here lowers it.
    /// </summary>
    public int enemyTotalCount = 0;

    private SpawnPool enemyPool;
    
    void Awake()
    {
        Instance = this;
    }


    void Start()
    {
        // StartGame spawns from this pool, so it must not run before Start.
        enemyPool = PoolManager.Pools["EnemyPool"];
    
    }
    public void StartGame()
    {
        if (runModel == RunModel.TestIDList)
        {
            
        }
        else if (runModel == RunModel.TestLevel)
        {
            waveIdList = GameLevelData.Instance.GetWaveIDList(curLevel);
            PlayerData.Instance.SetGameMode(PlayerData.GameMode.Level.ToString());
        }
        else if (runModel == RunModel.TextWujing)
        {
            isWujingModel = true;
            waveIdList = WuJingConfigData.Instance.GetIDList();
            PlayerData.Instance.SetGameMode(PlayerData.GameMode.WuJin.ToString());
        }
        else if (runModel == RunModel.Run)
        {
            isWujingModel = PlayerData.Instance.IsWuJinGameMode();
            if (isWujingModel)
            {
                waveIdList = WuJingConfigData.Instance.GetIDList();
            }
            else
            {
                curLevel = PlayerData.Instance.GetSelectedLevel();
                waveIdList = GameLevelData.Instance.GetWaveIDList(curLevel);
            }       
        }
        // waveIdList must be non-empty, and waveIndex must already be within it.
        LoadStartWave();
    }

    /// <summary>
    /// While true, the wave timer is off, so only clearing the wave moves the game on.
    /// </summary>
    public bool isBossWave ;
    void Update()
    {
        if (GameData.Instance.IsPause)return;
        MoveWaveGroup();
        //如果没有boss波次的话，才会有时间限制去加载下一波
        if (!isBossWave&& GameData.Instance.IsStartGame)
        {
            // After more than 30 unpaused seconds the timer resets and a load is queued, unless
            // RecycleEnemy has already queued one.
            if (eachWaveTimeCount > eachWaveTime)
            {
                eachWaveTimeCount = 0;
                if (!IsInvoking("LoadNextWave")) Invoke("LoadNextWave", 1);
            }
            else
            {
                eachWaveTimeCount += Time.deltaTime;
            }
        }
        
    }

    void MoveWaveGroup()
    {
        for (int i = 0; i < waveTransList.Count; i++)
        {
            waveTransList[i].Translate(0, -waveTransMoveSpeed * Time.deltaTime, 0);
        }
    }

    /// <summary>
    /// Spawns at once, with no configured delay and no boss or reward-space check.
    /// </summary>
    public void LoadStartWave()
    {
        CreateWaveByID(waveIdList[waveIndex]);
        waveIndex++;
        // Unlike LoadNextWave, reaching zero here does not call EndInvincible.
        if (invincibleWaveCount > 0)invincibleWaveCount--;
    }


    //每个波次的时间限制
    private const float eachWaveTime = 30;
    private float eachWaveTimeCount = 0;

    public void LoadNextWave()
    {
        // Restarts the 30-second window however this load was triggered.
        eachWaveTimeCount = 0;
        if (invincibleWaveCount > 0)
        {

            invincibleWaveCount--;
            if (invincibleWaveCount == 0)
            {
                EndInvincible();
            }
        }
        if (waveIndex < waveIdList.Count)
        {
            string waveID = waveIdList[waveIndex];

            // Wave IDs are stored as strings and parsed on each use.
            if (EnemyWaveData.Instance.GetIsRewardSpace(int.Parse(waveID)))
            {
                // A reward-space wave spawns no enemies here, and isBossWave keeps its previous
                // value.
                RewardSpace.Instance.Enter(int.Parse(waveID));
            }
            else
            {
                // The spawn waits for the wave's delay, but the boss flag is set now, so the timer
                // stops before the boss appears.
                StartCoroutine(IECreateWaveByID(waveID));
                isBossWave = EnemyWaveData.Instance.GetIsBoss(int.Parse(waveID));
                if (isBossWave)
                {
                    GamePlayerUIControllor.Instance.ShowLevelHint(LevelHintType.BossIsComming);
                    if (!PlayerController.Instance.BossFightModel|| isWujingModel)//如果一开始没有boss模式，在这个时候才增加
                        PlayerController.Instance.BossFightModel = true;
                }
            }

            waveIndex++;
        }
        else if ((runModel == RunModel.Run && !isWujingModel)||runModel==RunModel.TestLevel)
        {
            PlayerController.Instance.WaitToWin();
        }
        //无尽游戏中最后一波敌人有倒退机制,否则无尽中，进入循环状态
        else if (runModel == RunModel.Run && isWujingModel)
        {
            int backCount = WuJingConfigData.Instance.GetBackCount();
            // Endless mode steps back by the configured count and replays from there; for example,
            // index 20 with a back count of 5 resumes at 15, and the result is clamped to 0.
            waveIndex = waveIndex - backCount;
            waveIndex = waveIndex > 0 ? waveIndex : 0;
            // Replays the wave at once, with no delay or boss check.
            CreateWaveByID(waveIdList[waveIndex]);
            waveIndex++;
        }
        else
        {
            // Reached in TestIDList and TextWujing modes, which loop from the first wave.
            waveIndex = 0;
            CreateWaveByID(waveIdList[waveIndex]);
            //如果实际上已经没有敌人了，那么再去加载下一个
            if (curWaveEnemy.Count < 1)
            {
                Invoke("LoadNextWave", 1);
            }
        }

    }

    IEnumerator IECreateWaveByID(string ID)
    {
        int id = int.Parse(ID);
        float delay = EnemyWaveData.Instance.GetDelay(id);
        // The delay is in seconds, and paused frames do not count toward it.
        if (delay <= 0)
        {
            CreateWaveByID(ID);
        }
        else
        {
            float timeCal = 0;
            while (timeCal < delay)
            {
                while (GameData.Instance.IsPause)
                {
                    yield return null;
                }
                timeCal += Time.deltaTime;
                yield return null;
            }
            CreateWaveByID(ID);
        }
    }
  
    
    Transform CreateWaveByID(string ID)
    {
        // Enemies of earlier waves that are still alive stop being tracked, so recycling them does
        // not queue a wave.
        curWaveEnemy.Clear();

        List<ItemContentStru> curList = EnemyWaveData.Instance.GetContentList(int.Parse(ID));
        GameObject waveObj = new GameObject();
		waveObj.name = "WaveGroup:"+ID;
        waveObj.transform.parent = transform;
        // The container stays in waveTransList until RecycleEnemy finds it empty.
        waveTransList.Add(waveObj.transform);

		for(int i=0;i<curList.Count;i++)
        {
            Transform newTrans=enemyPool.Spawn(curList[i].prefabName);
            newTrans.gameObject.SetActive(true);
            newTrans.parent = waveObj.transform;
            newTrans.localPosition = curList[i].pos;
            newTrans.localRotation = curList[i].rotate;
            newTrans.localScale = curList[i].scale;
            ItemOtherInfo.Instance.SetOtherInfoOfTrans(newTrans,curList[i].otherInfo);
            BaseItem curItem=newTrans.GetComponentInChildren<BaseItem>();

            // Items that do not move with the wave stay where they were placed, but MoveWaveGroup
            // no longer moves them.
            if (!curItem.isMoveWithWave)newTrans.parent = waveObj.transform.parent;
         
            curItem.Init();
            // Items without a BaseEnemy are spawned but not tracked, so the wave counts as cleared
            // once its enemies are gone.
            BaseEnemy enemy = newTrans.GetComponentInChildren<BaseEnemy>();
            if (enemy != null)
            {
                curWaveEnemy.Add(enemy);
                enemyTotalCount++;
            }
        }
        if (curWaveEnemy.Count > 0)
        {
            // Only the last enemy spawned in the wave carries the wave's drop.
            curWaveEnemy[curWaveEnemy.Count - 1].dropProp = EnemyWaveData.Instance.GetDropProp(int.Parse(ID));
        }
        return waveObj.transform;
    }

    //回收敌人
    //回收的是敌人的父节点
    public void RecycleEnemy(BaseEnemy enemy)
    {
        // Moving it under the pool first takes it out of its wave container, so the container's
        // childCount can reach zero below.
        enemy.parentAnchor.parent= enemyPool.transform;
        enemyPool.Despawn(enemy.parentAnchor);
        curWaveEnemy.Remove(enemy);
        if (curWaveEnemy.Count <= 0)
        {
            // Empty containers are destroyed; one with items left in it still moves with the group.
            for (int i = waveTransList.Count - 1; i >= 0; i--)
            {
                if (waveTransList[i].childCount == 0)
                {
                    Destroy(waveTransList[i].gameObject);
                    waveTransList.RemoveAt(i);
                }
            }
            if (!IsInvoking("LoadNextWave")) Invoke("LoadNextWave",1);
        }
    }


    //开启无敌状态
    public void StartInvincible(int waveCount = 3)
    {
        // Particles start only on high-quality devices, but EndInvincible stops them in every
        // case.
        if (QualitySetting.deviceQualityLevel == DeviceQualityLevel.High)
        {
            PlayerParticleController.Instance.PlayFlyParticle();
        }
        PlayerController.Instance.isInvincible = true;
        Move bgMove = BackgroundTypeManager.Instance.move;

        // Each wave load decrements this count; EndInvincible runs when LoadNextWave brings it to
        // 0. Starting again while invincible only renews the count.
        bool wasInvincible = invincibleWaveCount > 0;
        invincibleWaveCount = waveCount;

        invincibleGO.SetActive(true);
        if (wasInvincible) return;
        // A speed of 2 is tweened to 10 over 1 second; EndInvincible later divides the current
        // speed by 5.
        float des = bgMove.speed * 5;
        DOTween.To(() => bgMove.speed, x => bgMove.speed = x, des, 1).SetId("SpeedUpBackground");//背景的速度
        float cloudDes = CloudMoveManager.Instance.speed * 5;
        DOTween.To(() => CloudMoveManager.Instance.speed, x => CloudMoveManager.Instance.speed = x, cloudDes, 1);//云彩的速度
    }

    public void EndInvincible()
    {
        PlayerParticleController.Instance.StopFlyParticle();
        PlayerController.Instance.isInvincible = false;
        Move bgMove = BackgroundTypeManager.Instance.move;
        invincibleGO.SetActive(false);
        // Divides the speed at this moment, so 10 goes back to 2.
        float des =bgMove.speed/5;
        DOTween.To(() => bgMove.speed, x => bgMove.speed = x, des, 1).SetId("SpeedDownBackground");//背景的速度
        float cloudDes=CloudMoveManager.Instance.speed/5;
        DOTween.To(() => CloudMoveManager.Instance.speed, x => CloudMoveManager.Instance.speed = x, cloudDes, 1);//云彩的速度

    }


    public void KillAll()
    {

        // Does nothing during a reward space.
        if (RewardSpace.Instance.isRewardSpace)
        {
            return;
        }
        // Invincibility covers the clear-all sequence and is lifted at its end, unless invincible waves remain.
        PlayerController.Instance.isInvincible = true;
        AudioManger.Instance.PlaySound(AudioManger.SoundName.MustKill);
        // Restarts the sequence rather than running two at once.
        StopCoroutine("IEKillAll");
        StartCoroutine("IEKillAll");
    }

    IEnumerator IEKillAll()
    {
        BackgroundTypeManager.Instance.BlackGO.SetActive(true);
        PlayerController.Instance.StartUltimate();
        // 0.6 seconds of unpaused time before enemies turn into coins.
        float waitTime = 3f * 0.2f;
        float calWaitTime=0;
        while (calWaitTime < waitTime)
        {
            while (GameData.Instance.IsPause)
            {
                yield return null;
            }
            calWaitTime += Time.deltaTime;
            yield return null;
        }

        PlayerController.Instance.ChangeToCoin(PlayerController.ChangeToCoinType.KillAllEnemy);
        // This wait uses scaled time and ignores the IsPause flag.
        yield return new WaitForSeconds(0.4f);
        PlayerController.Instance.isInvincible = invincibleWaveCount > 0;
        BackgroundTypeManager.Instance.BlackGO.SetActive(false);
    }

}
