/*
 * Gives subclasses empty virtual Unity callbacks, so each subclass overrides only the hooks it
 * needs.
 */
using UnityEngine;

//MonoBehaviour 回调的可重写基类
public class BaseMono : MonoBehaviour
{
    public virtual void FixedUpdate()
    {
    }
    public virtual void Update()
    {
    }
    public virtual void OnTriggerEnter2D(Collider2D c)
    {
    }
    public virtual void OnBecameInvisible()
    {
    }
    public virtual void OnDrawGizmos()
    {
    }
}
