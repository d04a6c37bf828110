/*
 * In Start, calls the battle Init with this transform and whether the battle guide check passes.
 */
using UnityEngine;
public class battlescene : MonoBehaviour
{
    void Awake()
    {
    }
    void Start()
    {
        if (Guide.GetInstance().checkGuide(NormalGuideType.GuideBattle))
            Battle.GetInstance().Init(this.transform, true);
        else
            Battle.GetInstance().Init(this.transform, false);
    }
    void Update()
    {

    }
}
