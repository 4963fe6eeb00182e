// Stand-in for the Compact Framework's System.MessagingCE.Message: the bytes of one queue message.
namespace System.MessagingCE
{
    public class Message
    {
        public Message()
        {
            MessageBytes = new byte[0];
        }

        public Message(byte[] bytes)
        {
            MessageBytes = bytes;
        }

        public byte[] MessageBytes { get; set; }
    }
}
