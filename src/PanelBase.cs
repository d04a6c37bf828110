/*
 * Plain-object panel base; Show toggles its transform's GameObject active state.
 */
using UnityEngine;

public class PanelBase
{
    public Transform transform;
    public GameObject gameObject { get { return transform.gameObject; } }
    public virtual void Show(bool b)
    {
        transform.gameObject.SetActive(b);
    }
}
