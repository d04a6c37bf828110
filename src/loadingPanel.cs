/*
 * Singleton loading panel whose close button cancels pending work by stopping coroutines on its
 * own MonoComponent and requestFunction's. It then clears startLoading, hides itself and has
 * UIControl close and delete it. Init must run before the button responds.
 */
using UnityEngine;
using System.Collections.Generic;

public class loadingPanel : PanelBase
{
    public static List<string> startLoading = new List<string>();
    public static List<string> phpError = new List<string>();

    public static bool IsLostAccount = false;

    private static loadingPanel _instance = new loadingPanel();
    public static loadingPanel GetInstance() { return _instance; }

    public void Init()
    {
        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
    }

    void OnClick(GameObject obj)
    {
        if (obj.name == "CloseBtn")
        {
            //取消所有网络
            transform.GetComponent<MonoComponent>().StopAllCoroutines();
            requestFunction.GetInstance().transform.GetComponent<MonoComponent>().StopAllCoroutines();

            // Emptied so no stale loading entries outlive the cancel.
            startLoading.Clear();
            Show(false);
            UIControl.GetInstance().ClosePanelUITV(loadingPanel.GetInstance().transform.gameObject);
            UIControl.GetInstance().DeletePanelUITV(loadingPanel.GetInstance().transform.gameObject);
        }
    }
}
