/*
 * Fires named Animator triggers for enter, idle and two attacks, and sets the playback speed. Init
 * caches the Animator, so it must run before any other method.
 */
using UnityEngine;
using System.Collections;

public class EnemyAnimManager : MonoBehaviour
{
    private Animator anim;
    private AnimatorStateInfo animState;
    private Vector3 moveDelta = Vector3.zero;

    public void Init()
    {
        anim = GetComponent<Animator>();
    }

    public void Enter()
    {
        anim.SetTrigger("EnterTrigger");
    }

    public void EnterToIdle()
    {
        anim.SetTrigger("EnterToIdleTrigger");
    }

    public void SetSpeed(float speed)
    {
        anim.speed = speed;
    }

    public void Attack1()
    {
        anim.SetTrigger("AttackTrigger1");
    }
    public void Attack2()
    {
        anim.SetTrigger("AttackTrigger2");
    }

    /// <summary>
    /// Waits the given seconds of scaled frame time, then sets the float; a time of 0 or less sets
    /// it on the first step.
    /// </summary>
    IEnumerator ResetFloatValue(string key, float value, float time)
    {
        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return 0;
        }
        anim.SetFloat(key, value);
    }


    /// <summary>
    /// Works like ResetFloatValue, but sets a bool parameter.
    /// </summary>
    IEnumerator ResetBoolValue(string key, bool value, float time)
    {
        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return 0;
        }
        anim.SetBool(key, value);
    }



}
