//品质颜色档: 绿 (lv) 为 B, 蓝 (lan) 为 A
public class MyColorData
{
    public static class colorlv
    {
        public const CatQuality lv = CatQuality.B;
        public const CatQuality lan = CatQuality.A;
    }
}
