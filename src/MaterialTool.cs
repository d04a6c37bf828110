/*
 * Holds an inspector-assigned list of materials; Start and Update are empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MaterialTool : MonoBehaviour
{
    public List<Material> matslist;
    private void Start() { }
    void Update() { }
}
