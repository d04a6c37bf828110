/*
 * Shows a cat's saved name and level and a fresh copy of its model under the CatPos child, then
 * opens the panel; clicking CloseBtn hides it. Init must run before ShowInfo, because it finds the
 * labels and CatPos and hooks the close handler.
 */
using UnityEngine;

/*
 * InfoPanel只是将猫猫信息进行更具体化的显示 
 * 包括:猫猫名称,猫猫等级
 * */
public class InfoPanel : PanelBase
{
    //猫猫的昵称
    private UILabel name;
    //猫猫的等级
    private UILabel level;
    //关闭按钮
    private UIButton closeButton;
    //猫猫的位置必定为Transform
    private Transform catpos;
    
    private static InfoPanel _instance = new InfoPanel();
    
    public static InfoPanel GetInstance()
    {
        return _instance;
    }

    public void Init()
    {
        // Subscribing with += means each extra Init call adds another handler to the same click.
        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;

        name = transform.FindChild("nameLabel").GetComponent<UILabel>();
        level = transform.FindChild("levelLabel").GetComponent<UILabel>();
        catpos = transform.FindChild("CatPos");
    }

    public void ShowInfo(CatSave cat)
    {
        name.text = cat.name;
        level.text = cat.lv.ToString();
        
        //用于刷新内容
        foreach(Transform child in catpos)
        {
            GameObject.Destroy(child.gameObject);
        }
        // The prefab path appends the id to "Cat0", e.g. id 3 loads "Prefabs/Cat03".
        GameObject temp = Resources.Load("Prefabs/Cat0" + cat.id) as GameObject;
        GameObject res = GameObject.Instantiate(temp, catpos) as GameObject;
        // Puts the model at CatPos's origin at the parent's scale.
        res.transform.localScale = Vector3.one;
        res.transform.localPosition = Vector3.zero;
        
        Show(true);
    }

    private void OnClick(GameObject obj)
    {
        //先判断点击物体的名称,然后依次显示相应的内容
        if (obj.name == "CloseBtn")
        {
            Show(false);
        }
    }
}
