using UnityEngine;

//用于等待粒子消失的脚本，等待一定时间后销毁
public class WaitDespawn : MonoBehaviour
{
	public bool parentnull;//是否为3dui的meshparticle

	public bool fx;

	public float time = 0;

    float timecounting = 0;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        timecounting += Time.deltaTime;
        if (timecounting >= time)
        {
			if (fx) 
			{
				FxManager.GetInstance ().Despawn (transform);
			} 
			else 
			{
				UIControl.GetInstance().Despawn(transform);

			}
            timecounting = 0;
        }
	}
}
