public enum ELayer
{
    /// <summary>
    /// Same number as Unity's built-in UI layer.
    /// </summary>
    UI = 5,
}
