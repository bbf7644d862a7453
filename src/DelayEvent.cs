/*
 * Coroutine helper that waits delaySeconds of scaled game time, then runs action once; callers
 * start it with StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 简单的延迟协程
/// </summary>
public class DelayEvent : MonoBehaviour
{
    //延迟事件
    public static IEnumerator DelayTodo(Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }
}
