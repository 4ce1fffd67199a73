namespace NorvaDex.Attribute
{
    /// <summary>
    /// Guide ids of the endless forms, after the map's guide 41 and gift guide 42 that come with level 3.
    /// </summary>
    public enum GuideEnum
    {
        ENDLESS_WITHOUT_ITEM = 43,
        GUIDE_START_SPRINT = 44
    }
}
