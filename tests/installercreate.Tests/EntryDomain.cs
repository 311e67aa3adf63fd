using System;

namespace installercreate.Tests
{
    /// <summary>
    /// Under the test host Assembly.GetEntryAssembly() is null, while VersionForm reads the
    /// version and copyright from it. Run executes a step in a new application domain whose entry
    /// assembly is this test assembly, as a program that opens the dialog would be.
    /// </summary>
    public static class EntryDomain
    {
        private const string StepKey = "step";

        public static void Main()
        {
            ((CrossAppDomainDelegate)AppDomain.CurrentDomain.GetData(StepKey))();
        }

        public static AppDomain Run(CrossAppDomainDelegate step)
        {
            AppDomain domain = AppDomain.CreateDomain("entry", null, AppDomain.CurrentDomain.SetupInformation);
            domain.SetData(StepKey, step);
            domain.ExecuteAssembly(typeof(EntryDomain).Assembly.Location);
            return domain;
        }
    }
}
