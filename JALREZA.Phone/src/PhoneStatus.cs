namespace JALREZA.Phone
{
    /// <summary>
    /// Phone status carried as an int in PhoneMSG: the modem's call states and result codes,
    /// and the Dial, Answer and Hangup that this library sends itself.
    /// </summary>
    public enum PhoneStatus
    {
        NO_CALL,
        Dial,
        DIALING,
        ALERTING,
        CONNECT,
        RING,
        Answer,
        BUSY,
        NO_CARRIER,
        NO_DIALTONE,
        NO_ANSWER,
        Hangup
    }

    public enum CallResult
    {
        RIL_RESULT_OK,
        RIL_RESULT_ERROR
    }

    public enum CallDirection
    {
        OutGoing,
        InComing
    }
}
