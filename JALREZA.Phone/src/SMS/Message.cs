/*
 * Defines enums for SMS delivery options, message direction and message status.
 */
namespace JALREZA.Phone.SMS
{
    public enum DeliveryOptions
    {
        /// <summary>
        /// None is listed first, so it has underlying value zero and is the default.
        /// </summary>
        None,
        NoRetry
    }

    public enum MessageMode
    {
        Reiceved,
        Sended
    }

    public enum MessageStatus
    {
        All,
        UnRead,
        Readed,
        Sended,
        Sending,
        SendError,
        Draft
    }
}
