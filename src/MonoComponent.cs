/*
 * Relays Unity's frame, physics, trigger, visibility and gizmo callbacks to assignable delegates,
 * so plain classes such as CatOutside can react without being components. It also runs a callback
 * after a delay through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;
using Spine;
public class MonoComponent : BaseMono
{
    public Action<float> OnFixedUpdate;
    public Action<float> OnUpdate;
    public Action OnGizmos;
    public Action<Collider2D> TriigerEnter2D;
    public Action BecameInvisble;
    public override void FixedUpdate()
    {
        base.FixedUpdate();
        // Unlike OnUpdate, this handler receives the time since startup rather than the frame
        // delta.
        if (OnFixedUpdate != null) OnFixedUpdate(Time.realtimeSinceStartup);
    }
    public override void Update()
    {
        base.Update();
        // Handlers get Time.deltaTime, which is what the sincestartup parameters elsewhere
        // actually receive.
        if (OnUpdate != null) OnUpdate(Time.deltaTime);
    }
    public override void OnTriggerEnter2D(Collider2D c)
    {
        base.OnTriggerEnter2D(c);
        if (TriigerEnter2D != null) TriigerEnter2D(c);
    }
    public override void OnBecameInvisible()
    {
        base.OnBecameInvisible();
        if (BecameInvisble != null)
        {
            BecameInvisble();
        }
    }
    public override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        if (OnGizmos != null) OnGizmos();
    }
    public void StartCoroutine(float time, Action<object> method)
    {
        StartCoroutine(WaitForSecondsCoroutineParam(time, method, null));
    }

    public void StartCoroutine(float time, Action<object> method, object param)
    {
        StartCoroutine(WaitForSecondsCoroutineParam(time, method, param));
    }

    IEnumerator WaitForSecondsCoroutineParam(float time, Action<object> method, object param)
    {
        // A zero delay still defers the call to the end of the current frame. Any other delay uses
        // scaled game time, so it stalls while timeScale is zero.
        if (time == 0f)
        {
            yield return new WaitForEndOfFrame();
        }
        else
        {
            yield return new WaitForSeconds(time);
        }
        method(param);
    }
}
