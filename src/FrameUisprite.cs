/*
 * Cycles a UISprite through the names in animList, advancing one name every fifth FixedUpdate and
 * wrapping to the first after the last.
 */
using UnityEngine;

public class FrameUisprite : MonoBehaviour
{
    public string[] animList;

    private UISprite sprite;

    private int animindex;

    private int frame;

    private void Start()
    {
        this.sprite = base.transform.GetComponent<UISprite>();
    }

    private void FixedUpdate()
    {
        this.frame++;
        if (this.frame >= 5)
        {
            this.sprite.spriteName = this.animList[this.animindex];
            this.animindex++;
            if (this.animindex >= this.animList.Length)
            {
                this.animindex = 0;
            }
            this.frame = 0;
        }
    }
}
