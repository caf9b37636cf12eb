using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Allows parallel coroutines, and callbacks

public class MyRunInfo {
	/// <summary>
	/// Number of coroutines still running in this group; zero means all have finished.
	/// </summary>
	public int count;
	/// <summary>
	/// Shared by every caller, keyed by group name.
	/// </summary>
	public static Dictionary<string, MyRunInfo> runners = new Dictionary<string, MyRunInfo>();
}

public class MyParallelSupport : MonoBehaviour {
	public static MyParallelSupport instance; //Singleton.

	private void Awake() => instance = this; //Sets instance.
}

public static class MyParallelCoroutineExt {
	/// <summary>
	/// Needs MyParallelSupport.instance to be set by its Awake first.
	/// </summary>
	public static MyRunInfo MyParallelCoroutine(this IEnumerator coroutine, string group = "default") {

		//Check whether the dictionary contain number of tasked required
		if (!MyRunInfo.runners.ContainsKey(group))
			MyRunInfo.runners[group] = new MyRunInfo();

		//Update status.
		var ri = MyRunInfo.runners[group];
		ri.count++;

		//Start coroutine.
		MyParallelSupport.instance.StartCoroutine(MyDoParallel(coroutine, ri));
		return ri;
	}

	private static IEnumerator MyDoParallel(IEnumerator coroutine, MyRunInfo ri) {
		yield return MyParallelSupport.instance.StartCoroutine(coroutine);
		ri.count--;
	}
}
