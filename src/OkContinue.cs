/*
 * A MonoBehaviour whose Start and Update are both empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class OkContinue : MonoBehaviour
{
    private void Start()
    {
    }
    void Update()
    {
    }
}
