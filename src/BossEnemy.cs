/*
 * Runs a boss's endless attack cycle. SetValue loads the animation steps and bullet delays for
 * this enemy's id and resets the step index, and PlayStay starts a coroutine that plays each step
 * in turn. Halfway through each step the coroutine moves to the next step, wrapping at the end,
 * and sets the current bullet spawn point and delay for it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossEnemy : BaseEnemy {

    protected List<EnemyValueData.AnimateStrut> animateList;
    private List<float> delayTimeList;
    public Transform[] bulletStartPos;//子弹的发射位置数组
    private int actionIndex;
    public  Transform curBulletStartPos;//当前子弹的开始发射位置
    public float curBulletDalayTime;//子弹发射延迟时间

    public override void SetValue()
    {
        base.SetValue();
        animateList = EnemyValueData.Instance.GetAnimateList(id);
        delayTimeList = EnemyValueData.Instance.GetBulletDelay(id);
        actionIndex = 0;
    }

    public override void PlayStay()
    {
        // Keeps a second loop coroutine from starting; SetValue must have run first, because the
        // loop indexes animateList.
        if (hasPlayStayAnimate) return;
        base.PlayStay();
        StartCoroutine("IELoopAnimation");
    }

    IEnumerator IELoopAnimation()
    {
        EnemyValueData.AnimateStrut anim = animateList[actionIndex];
        
        // The step's id picks the spawn point; an id past the array end keeps the previous spawn
        // point.
        if (bulletStartPos.Length>anim.id)
        {
            curBulletStartPos = bulletStartPos[anim.id];
        }
        if (delayTimeList.Count> actionIndex)
        {
            curBulletDalayTime = delayTimeList[actionIndex];
        }
        if(!isAttackEnterView)
            StartCoroutine(StartLaunch());

        while (true)
        {
            PlayAttackAnimate(anim.id);

            float waitTime = anim.lastTime;
            float cal = 0;
            bool isCheck=false;
            // Only unpaused frame time counts toward the step's lastTime.
            while (cal < waitTime)
            {
                while (GameData.Instance.IsPause)
                {
                    yield return null;
                }
                // Runs once per step. With lastTime 2, the step advances once more than 1 second
                // has counted, and with 3 steps, index 2 wraps to 0.
                if (cal > waitTime/2&&!isCheck)
                {
                    isCheck = true;
                    actionIndex = (++actionIndex) % animateList.Count;
                    anim = animateList[actionIndex];
                    if (bulletStartPos.Length > anim.id)
                    {
                        curBulletStartPos = bulletStartPos[anim.id];
                    }
                    if (delayTimeList.Count > actionIndex)
                    {
                        curBulletDalayTime = delayTimeList[actionIndex];
                    }
                }
                cal += Time.deltaTime;
                yield return null;
            }
        }
    }

    /// <summary>
    /// The parameter hides the actionIndex field and receives an animation id: 1 and 2 fire
    /// attacks, and every other id fires idle.
    /// </summary>
    public override void PlayAttackAnimate(int actionIndex)
    {
        if(animManager==null)
            return;
        switch (actionIndex)
        {
            case 0:
                animManager.EnterToIdle();
                break;
            case 1:
                animManager.Attack1();
                break;
            case 2:
                animManager.Attack2();
                break;
            default:
                animManager.EnterToIdle();
                break;
        }
    }

}
