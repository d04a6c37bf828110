//品质 (名字即图片名)
public enum CatQuality
{
    /// <summary>
    /// CatInfoPanel lowercases the name, so SS uses the sprite levelss.
    /// </summary>
    C = 0,
    B = 1,
    A = 2,
    S = 3,
    SS = 4,
    SUPER = 5,
}
