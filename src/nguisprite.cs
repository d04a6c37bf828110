using UnityEngine;

//图标: 图集, 图片, 底框, 数量字色
public class nguisprite
{
    public string atlasname;
    public string spritename;
    public string dispritename;
    public Color fontColor;
}
