using System;

namespace JALREZA.Phone.SMS
{
    public class SMSMessage
    {
        private int _DBID;
        private string _Address = String.Empty;
        private DateTime _ReceiveTime;
        private string _MessageText = String.Empty;
        private MessageStatus _MessageStatus;

        public int DBID
        {
            get { return _DBID; }
            set { _DBID = value; }
        }
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }
        public DateTime ReceiveTime
        {
            get { return _ReceiveTime; }
            set { _ReceiveTime = value; }
        }
        public string MessageText
        {
            get { return _MessageText; }
            set { _MessageText = value; }
        }
        public MessageStatus MessageStatus
        {
            get { return _MessageStatus; }
            set { _MessageStatus = value; }
        }
    }
}
