using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;

namespace DradeVio.OpenApi
{
    class OpenApiFaultException : WebException
    {
        FaultMessage m_FaultMessage;
        WebException m_WebExcetion;

        public override System.Collections.IDictionary Data
        {
            get
            {
                return m_WebExcetion.Data;
            }
        }

        public override string HelpLink
        {
            get
            {
                return m_WebExcetion.HelpLink;
            }
        }

        public override string Message
        {
            get
            {
                return m_WebExcetion.Message;
            }
        }

        public override string Source
        {
            get
            {
                return m_WebExcetion.Source;
            }
        }

        public override string StackTrace
        {
            get
            {
                return m_WebExcetion.StackTrace;
            }
        }

        public Exception InnerException
        {
            get
            {
                return m_WebExcetion.InnerException;
            }
        }

        public WebResponse Response
        {
            get
            {
                return m_WebExcetion.Response;
            }
        }

        public WebExceptionStatus Status
        {
            get
            {
                return m_WebExcetion.Status;
            }
        }

        public MethodBase TargetSite
        {
            get
            {
                return m_WebExcetion.TargetSite;
            }
        }

        public FaultMessage FaultMessage
        {
            get
            {
                return m_FaultMessage;
            }
        }

        public OpenApiFaultException(WebException webExcetion, FaultMessage fault)
        {
            m_WebExcetion = webExcetion;
            m_FaultMessage = fault;
        }
    }
}
