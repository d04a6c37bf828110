/*
 * Pays silver fish on a timer for one fisher cat. Init hooks the per-frame callback and picks a
 * first interval of 7–10 s. SetLevel loads the level data that updataFisher reads, so it has to
 * run before Garden starts calling updataFisher each frame for owned fishers.
 */
using UnityEngine;

public class Fisher
{
    private FisherInfo fisherinfo;
    private float timeCounting;
    private float randomGetTime;
    private Transform head;

    public Transform transform;

    public Fisher()
    {
    }

    public void Init()
    {
        MonoComponent component = transform.GetComponent<MonoComponent>();
        component.OnUpdate = Update;
        head = transform.FindChild("head");
        randomGetTime = Random.Range(7.0f, 10.0f);
    }

    private void Update(float sincestartup)
    {
        if (fisherinfo.level > 0)
        {

        }
    }

    public void updataFisher()
    {
        timeCounting += Time.deltaTime;

        // Credits fisherinfo.add once the counter passes the interval. Only in garden mode does it
        // show the popup at the head and pick a new 8–12 s interval; otherwise the old interval is
        // reused.
        if (timeCounting > randomGetTime)
        {
            DataManager.GetInstance().AddSilverFish(fisherinfo.add);
            timeCounting = 0;
            if (GameManager.gamemode == GameMode.GARDEN)
            {
                UIControl.GetInstance().InitGetSilverFisher(head.position, fisherinfo.add);
                randomGetTime = Random.Range(8.0f, 12.0f);
            }
        }
    }

    public void SetLevel(int id, int lv)
    {
        fisherinfo = DataManager.GetInstance().getFisherInfo(id, lv);
    }

    public void Show(bool b)
    {
        transform.gameObject.SetActive(b);
    }
}
