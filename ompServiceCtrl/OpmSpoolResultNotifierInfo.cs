using System;

namespace ompServiceCtrl
{
    /// <summary>
    /// Serializable so the four fields travel as one object; only the constructor sets them, and
    /// this class exposes no setters.
    /// </summary>
    [Serializable]
    public class OpmSpoolResultNotifierInfo
    {
        private string result;
        private string messageType;
        private string[] aryMessage;
        private string jobID;

        public string Result
        {
            get
            {
                return this.result;
            }
        }

        public string MessageType
        {
            get
            {
                return this.messageType;
            }
        }

        public string JobID
        {
            get
            {
                return this.jobID;
            }
        }

        /// <summary>
        /// Returns null when no message array was given; otherwise tries the requested language,
        /// then "en", and returns null if neither is present.
        /// </summary>
        public string GetMessage(string lang)
        {
            if (this.IsExistedMessage() == false)
            {
                return null;
            }

            string ret = this.GetMessageByLang(lang);


            if (ret == null)
            {
                ret = this.GetMessageByLang("en");
            }

            return ret;
        }

        /// <summary>
        /// Entries take the form "LANG,text"; matching ignores case and the first matching entry
        /// wins, e.g. lang "ja" against "JA,Done" returns "Done".
        /// </summary>
        private string GetMessageByLang(string lang)
        {
            string lang_upper = lang.ToUpper();

            foreach (string msg in this.aryMessage)
            {
                string msgLangUpper = msg.ToUpper();

                if (msgLangUpper.StartsWith(lang_upper + ","))
                {
                    // Skips the language code and its comma, returning the rest of the original
                    // entry.
                    return msg.Substring(lang_upper.Length + 1);
                }
            }

            return null;
        }

        public bool IsExistedMessage()
        {
            return this.aryMessage != null;
        }

        public OpmSpoolResultNotifierInfo(
                              string _result
                            , string _messageType
                            , string[] _aryMessage
                            , string _jobID)
        {
            this.result = _result;
            this.messageType = _messageType;
            // The caller's array is stored by reference.
            this.aryMessage = _aryMessage;
            this.jobID = _jobID;
        }
    }
}
