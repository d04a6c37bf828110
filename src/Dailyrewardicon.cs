/*
 * Drives one sign-in slot. Init caches the children and takes the day number from the last
 * character of the object's name. SetTaken, SetCurrent and Refresh later update the claimed mark,
 * the current-day arrow and the item shown.
 */
using UnityEngine;
using DataTable;

public class Dailyrewardicon {
    GameObject taken;
    GameObject currentarrow;
    public UISprite icon;
    public UISprite di;
    UILabel countLabel;
    Transform transform;
    public void Init(Transform trans) {
        transform = trans;
        icon = trans.FindChild("icon").GetComponent<UISprite>();
        di = trans.FindChild("di").GetComponent<UISprite>();
        countLabel = trans.FindChild("count").GetComponent<UILabel>();
        taken = trans.FindChild("taken").gameObject;
        currentarrow = trans.FindChild("Arrow").gameObject;
        // For a name like "day3" the index is 3. A non-digit final character makes int.Parse
        // throw.
        int index = int.Parse(trans.name[trans.name.Length - 1] + string.Empty);
        if (trans.FindChild("number").GetComponent<UILabel>()) {
            trans.FindChild("number").GetComponent<UILabel>().text = index + string.Empty;
        }
        // Only days 2, 4 and 5 show the vip badge.
        if (index == 2 || index == 4 || index == 5) {
            transform.FindChild("vip").gameObject.SetActive(true);
        }
        else {
            transform.FindChild("vip").gameObject.SetActive(false);
        }
    }
    public void SetTaken(bool b) {
        taken.SetActive(b);
    }
    public void SetCurrent(bool b) {
        currentarrow.SetActive(b);
    }
    public void Refresh(nguisprite ns, string itemcount) {
        Show(true);
        // The atlas is set before the sprite name so the name is looked up in the right atlas.
        icon.atlas = GameManager.getAtlasByName(ns.atlasname);
        icon.spriteName = ns.spritename;
        icon.MakePixelPerfect();
        icon.transform.localScale = Vector3.one * 0.9f;
        countLabel.text = itemcount;
    }
    public void Show(bool b) {
        transform.gameObject.SetActive(b);
    }
}
