namespace JALREZA.Phone.Module
{
    /// <summary>
    /// The modem reports 0, 1 or 2 for the first three; HDR is the default for anything else.
    /// </summary>
    public enum EVDOMode
    {
        NoService,
        CDMA,
        CDMA_HDRHYBRID,
        HDR
    }
}
