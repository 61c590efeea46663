/*
 * Runs callbacks on a schedule and then destroys this Timer component. TimerExecute calls an
 * action count times with a pause after each call, WaitForCallback hands a call with a time to
 * QueboxCollection.Que, and the Func overload polls until the condition turns false. setTaskName
 * returns the Timer for chaining.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Timer : MonoBehaviour
{
	public int execute_setcount;
	public float execute_speed;


	public string task;

	// time秒ごとに、count回、actionを実行する
	public void TimerExecute(float time, int count, Action action)
	{
		StartCoroutine(execute(time, count, action));
	}

	IEnumerator execute(float time, int count, Action action)
	{
		execute_speed = time;
		execute_setcount = count;
		for (int i = 0; i < count; i++)
		{
			// Counts down the calls left; the first call runs at once, before any wait.
			execute_setcount--;
			action();
			yield return new WaitForSeconds(time);
		}
		UnityEngine.Object.Destroy(this);
	}

	//! 指定時間後に処理を実行する
	public void WaitForCallback(float time, Action action)
    {
        QueboxCollection.Que.Add(
            new QueEntity_Default(delegate {
            action();
            UnityEngine.Object.Destroy(this);
        }), time, true);
	}

	public void WaitForCallback(Func<bool> func, float time, Action action)
	{
		// On an inactive object the action never runs and the Timer is not destroyed.
		if (false == this.gameObject.activeSelf)
		{
			return;
		}
		StartCoroutine(wait(func, time, action));
	}

	IEnumerator wait(Func<bool> func, float time, Action action)
	{
		yield return new WaitForFixedUpdate();
		while (func())
		{
			yield return new WaitForSeconds(time);
		}
		action();
		UnityEngine.Object.Destroy(this);
	}

	public Timer setTaskName(string str)
	{
		this.task = str;
		return this;
	}

}
