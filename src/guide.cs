/// <summary>
/// Tracks the current normal and magic tutorial steps as a shared singleton that mirrors the saved
/// account's guideList. Init copies the saved ints into the cached fields. The checks and getters
/// read only those fields. Each setter writes the save slot, calls DataManager's updateGuide, and
/// then updates the cache.
/// </summary>
public class Guide
{
    public Guide() { }
    private static Guide _instance = new Guide();
    public static Guide GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// The current magic guide type.
    /// </summary>
    private MagicGuideType currentmagicguide;
    /// <summary>
    /// The currentguidetype.
    /// </summary>
    private NormalGuideType currentguidetype;


    public void Init()
    {
        // Slot 0 holds the normal step and slot 1 the magic step, and both setters use the same
        // indexes.
        currentguidetype = (NormalGuideType)DataManager.GetInstance().catsavedata.account.guideList[0];
        currentmagicguide = (MagicGuideType)DataManager.GetInstance().catsavedata.account.guideList[1];
    }
    public bool checkGuide(NormalGuideType type)
    {
     
        return currentguidetype == type;
    }

    public bool checkGuide(MagicGuideType type)
    {
        return currentmagicguide == type;
    }

    public NormalGuideType getCurrentNormalGuide()
    {
        return currentguidetype;
    }

    public MagicGuideType getCurrentMagicGuide()
    {
        return currentmagicguide;
    }

    public void setCurrentGuide(NormalGuideType type)
    {
        DataManager.GetInstance().catsavedata.account.guideList[0] = (int)type;
        DataManager.GetInstance().updateGuide ();
        currentguidetype = type;
    }

    public void setCurrentGuide(MagicGuideType type)
    {
        DataManager.GetInstance().catsavedata.account.guideList[1] = (int)type;
        DataManager.GetInstance().updateGuide ();
        currentmagicguide = type;
    }
}
