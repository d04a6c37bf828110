using UnityEngine;

public class GardenObjResist : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Garden.GetInstance().catsObj.Add(this.gameObject);
    }
}
