namespace JALREZA.Phone.CallLog
{
    /// <summary>
    /// Stored as numbers in the CallLog table; reordering changes stored values.
    /// </summary>
    public enum CallerIDType
    {
        Available,
        Hidden,
        Unavailable
    }

    public enum CallType
    {
        Outgoing,
        Incoming,
        Missed,
        Refuse
    }
}
