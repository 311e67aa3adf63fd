namespace umpInstallerSupport
{
    class Program
    {

        private static string WINLOG_MACHINENAME = "."; // defaults to the local machine
        private static string WINLOG_LOG = "Application"; // event log the source is registered in
        private static string WINLOG_SOURCE = "LK-114_ManagerPort";
        
        /// <summary>
        /// Installer support
        /// </summary>
        /// <param name="args"></param>
        static void Main(string[] args)
        {

            try
            {
                if (!System.Diagnostics.EventLog.SourceExists(WINLOG_SOURCE, WINLOG_MACHINENAME))
                {
                    // Create a new event source
                    System.Diagnostics.EventSourceCreationData eventSourceData = new System.Diagnostics.EventSourceCreationData(WINLOG_SOURCE, WINLOG_LOG);
                    eventSourceData.MachineName = WINLOG_MACHINENAME;
                    System.Diagnostics.EventLog.CreateEventSource(eventSourceData);
                    System.Diagnostics.Trace.WriteLine("LK-114_ManagerPort:Installer Support: INFO: App create event source.");
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine("LK-114_ManagerPort:Installer Support: INFO: Event source have Created.");
                }

            }
            catch 
            {
                System.Diagnostics.Trace.WriteLine("LK-114_ManagerPort:Installer Support: ERROR: Cannot create event source.");
                // if can not log let it continue to try to log via the trace engine
            }


        }
    }
}
