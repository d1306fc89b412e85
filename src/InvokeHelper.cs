/*
 * Runs delayed calls and waits on real time, so they keep working while the game is paused. Update
 * measures real time between frames into DeltaTime and TotalTime. Queued calls are held in a
 * shared static list, ordered by when each is due. Each frame only the head of that list is checked,
 * and it is fired once its delay has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InvokeHelper : MonoBehaviour {
  class MethodToInvoke {
    public MonoBehaviour monoBehaviour;
    public string methodName;
    public float time;
    public float startTime;

    public MethodToInvoke(MonoBehaviour monoBehaviour, string methodName, float time) {
      this.monoBehaviour = monoBehaviour;
      this.methodName = methodName;
      this.time = time;
      this.startTime = Time.realtimeSinceStartup;
    }
  }

  /// <summary>
  /// Kept sorted by due time, and the head is cached in nextMethod.
  /// </summary>
  static List<MethodToInvoke> methodsToInvoke = new List<MethodToInvoke>();
  static InvokeHelper instance;
  static InvokeHelper Instance {
    get {
      if (!instance) {
        instance = FindObjectOfType(typeof(InvokeHelper))as InvokeHelper;
      }
      return instance;
    }
  }

  static float deltaTime = 0f;
  public static float DeltaTime {
    get {
      return deltaTime;
    } 
  }

  static MethodToInvoke nextMethod;

  static float totalTime;
  static float lastTime;
  public static float TotalTime {
    get {
      return totalTime;
    }
  }
  
  void OnEnable() {
    totalTime = Time.realtimeSinceStartup;
    lastTime = Time.realtimeSinceStartup;
  }
  void Update() {
    // realtimeSinceStartup does not follow Time.timeScale, so a pause does not stop this clock.
    deltaTime = Time.realtimeSinceStartup - lastTime;
    lastTime = Time.realtimeSinceStartup;
    totalTime += deltaTime;

    if (nextMethod == null) {
      return;
    }

    if (Time.realtimeSinceStartup-nextMethod.startTime>=nextMethod.time) {
      // A destroyed target is dropped without calling it.
      if (nextMethod.monoBehaviour) {
        nextMethod.monoBehaviour.Invoke(nextMethod.methodName,0);
      }

      methodsToInvoke.Remove(nextMethod);
      nextMethod = (methodsToInvoke.Count>0)?methodsToInvoke[0]:null;
    }
  }

  IEnumerator Wait(float seconds) {
    float wait = 0;
    // Sums real frame time, so it always waits at least one frame, even for zero seconds.
    while(wait<=seconds) {
      yield return null;
      wait+=DeltaTime;
    }
  }

  public static void Invoke(MonoBehaviour monoBehaviour, string methodName, float time) {
    var method = new MethodToInvoke(monoBehaviour, methodName, time);

    methodsToInvoke.Add(method);
    methodsToInvoke.Sort(delegate(MethodToInvoke x, MethodToInvoke y) {
      return x.startTime+x.time<y.startTime+y.time?-1:1;
    });

    nextMethod = methodsToInvoke[0];
  }
  
  public static IEnumerator WaitForSeconds(float seconds) {
    yield return Instance.StartCoroutine(Instance.Wait(seconds));
  }
}
