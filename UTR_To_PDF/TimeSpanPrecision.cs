namespace UTR_To_PDF
{
    /// <summary>
    /// The smallest step that TimeSpanControl shows and keeps.
    /// </summary>
    public enum TimeSpanPrecision
    {
        MilliSecond,
        CentiSecond,
        DeciSecond,
        Second
    }
}
