/*
 * Animates a pooled UI marker: a short upward tween, an optional one-second pause, then a straight
 * flight to targetPos, after which the callback gets id and need and the object is despawned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlyHeart : MonoBehaviour
{
	public int id;
	public bool need;
	public System.Action<int, bool> action;
	public float flytime = 1f;

	public Vector3 targetPos;

	private TweenPosition tweenpos;
	public bool wait = true;

	private float speed;
	void Awake()
	{
		tweenpos = GetComponent<TweenPosition>();
	}

	public void Reset()
	{
		tweenpos.from = transform.localPosition;
		tweenpos.to = transform.localPosition + Vector3.up * 15f;
		tweenpos.PlayForward();
		// Speed is fixed here from the current distance, so the flight takes about flytime
		// seconds; for example, 3 units with flytime 1 gives 3 units per second.
		speed = Vector3.Distance(targetPos, transform.position) / flytime;

		StartCoroutine(again());
	}

	IEnumerator again()
	{
		if (wait)
		{
			yield return new WaitForSeconds(1f);
		}
		tweenpos.enabled = false;
		while (Vector3.Distance(transform.position, targetPos) > 0.1f)
		{
			Vector3 dir = (targetPos - transform.position).normalized;
			transform.position += dir * Time.deltaTime * speed;
			yield return new WaitForFixedUpdate();
		}

		if (action != null)
		{
			action(id, need);
		}

		UIControl.GetInstance().Despawn(transform);
	}
}
