/*
 * Floats an icon over a world object: Init stores the target and registers Update with the
 * MonoComponent, Resect swaps the icon sprite, and Destroy removes the whole GameObject.
 */
using UnityEngine;



public class CatNeedPanel : PanelBase
{
	UISprite iconSprite;
	Transform followtrans;
	float timecounting = 0;
	public CatNeedPanel() {
	}

	public void Init(Transform pos)
	{
		followtrans = pos;
		iconSprite = transform.FindChild ("icon").GetComponent<UISprite> ();
		transform.GetComponent<MonoComponent> ().OnUpdate = Update;
	}

	public void Resect(string name)
	{
		iconSprite.spriteName = name;
	}

	void Update(float sincestartup)
	{
		timecounting += Time.deltaTime;
		// Repositions once per second rather than every frame, and skips a zero UI position.
		if (timecounting > 1) {
			if (followtrans != null) {
				Vector3 _targetPos = GameManager.WorldToUI (followtrans.position);
				if (_targetPos != Vector3.zero) {
					transform.position = _targetPos;
				}
			}
			timecounting = 0;
		}
	}

	public void Destroy() {
		if (transform != null) {
			GameObject.Destroy (transform.gameObject);
		}
	}
}
