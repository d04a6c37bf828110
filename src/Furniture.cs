/*
 * Holds a transform, an id and a category id, and toggles visibility.
 */
using UnityEngine;

public class Furniture
{
    public Transform transform;
    public int id;
    public int catid;

    public void Show(bool b)
    {
        transform.gameObject.SetActive(b);
    }
}
