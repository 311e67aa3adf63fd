/*
 * Wraps a caught WebException together with a FaultMessage, forwarding message, source, stack
 * trace, data, help link and response details to the wrapped instance, so callers see the original
 * failure while also getting the parsed fault.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;

namespace DradeVio.OpenApi
{
    class OpenApiFaultException : WebException
    {
        FaultMessage m_FaultMessage;
        WebException m_WebException;

        public override System.Collections.IDictionary Data
        {
            get
            {
                return m_WebException.Data;
            }
        }

        public override string HelpLink
        {
            get
            {
                return m_WebException.HelpLink;
            }
        }

        public override string Message
        {
            get
            {
                return m_WebException.Message;
            }
        }

        public override string Source
        {
            get
            {
                return m_WebException.Source;
            }
        }

        public override string StackTrace
        {
            get
            {
                return m_WebException.StackTrace;
            }
        }

        /// <summary>
        /// InnerException, Response, Status and TargetSite are declared without override and hide
        /// the base members, so the wrapped values appear only through an OpenApiFaultException
        /// reference; read through a WebException or Exception reference they come from this
        /// object's own base part.
        /// </summary>
        public Exception InnerException
        {
            get
            {
                return m_WebException.InnerException;
            }
        }

        public WebResponse Response
        {
            get
            {
                return m_WebException.Response;
            }
        }

        public WebExceptionStatus Status
        {
            get
            {
                return m_WebException.Status;
            }
        }

        public MethodBase TargetSite
        {
            get
            {
                return m_WebException.TargetSite;
            }
        }

        public FaultMessage FaultMessage
        {
            get
            {
                return m_FaultMessage;
            }
        }

        /// <summary>
        /// The base WebException is created empty; every forwarding property reads webException on
        /// each access, so it must not be null.
        /// </summary>
        public OpenApiFaultException(WebException webException, FaultMessage fault)
        {
            m_WebException = webException;
            m_FaultMessage = fault;
        }
    }
}
