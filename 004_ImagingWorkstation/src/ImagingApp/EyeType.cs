namespace ImagingApp
{
    /// <summary>
    /// Which eye an image shows, as images.ig_Eyetype stores it.
    /// </summary>
    public enum EyeType
    {
        OS = 0, // left
        OD = 1, // right
    }
}
