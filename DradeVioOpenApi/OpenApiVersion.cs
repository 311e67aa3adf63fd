/*
 * Models an OpenAPI version as major, minor and optional revision numbers, tied to a fixed table
 * of function versions per application type. The string constructor parses the numbers and then
 * picks the table by matching the exact input text in a switch; the two-number constructor formats
 * its arguments into that text first. GetOpenApiVersions returns one of two fixed ascending lists,
 * chosen from a WSDL ID. Callers then look up a function version by application type through the
 * indexer, test membership with Contains, enumerate the entries, or print the version with
 * VersionString or ToString.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DradeVio.OpenApi
{
    class OpenApiVersion : IEnumerable<FunctionVersion>
    {
        int m_Major;
        int m_Minor;
        int m_Revision;
        /// <summary>
        /// Filled only in the constructor; each application type appears at most once per version,
        /// so a lookup by type has at most one match.
        /// </summary>
        List<FunctionVersion> m_FunctionVersions;

        public FunctionVersion[] FunctionVersions
        {
            get
            {
                // ToArray returns a new array on each call, so callers can change the result
                // without touching the stored list.
                return m_FunctionVersions.ToArray();
            }
        }

        public FunctionVersion this[OpenApiApplicationType applicationType]
        {
            get
            {
                // Returns the entry for the type, or the default value when the version has none,
                // e.g. GeneralBrowser under "3.7", or any type for a version string that matched
                // no case.
                return m_FunctionVersions.FirstOrDefault(
                        (FunctionVersion functionVersion) => 
                        {
                            return functionVersion.ApplicationType == applicationType;
                        });
            }
        }

        public string VersionString
        {
            get
            {
                // Omits the revision when it is zero: the instance built from (3, 7) gives "3.7",
                // the one built from "3.7.2" gives "3.7.2".
                return m_Revision == 0 ? string.Format("{0}.{1}", m_Major, m_Minor) : string.Format("{0}.{1}.{2}", m_Major, m_Minor, m_Revision);
            }
        }

        public bool Contains(FunctionVersion functionVersion)
        {
            // Equality is whatever FunctionVersion.Equals defines, called on the argument for each
            // stored entry; with an empty list the lambda never runs and the result is false.
            if (m_FunctionVersions.FirstOrDefault((FunctionVersion version) => { return functionVersion.Equals(version); }) != null)
            {
                return true;
            }
            return false;
        }

        public static OpenApiVersion[] GetOpenApiVersions(string wsdlId)
        {
            // Only the second dash-separated segment matters: "x-2" or "x-2-y" yields the longer
            // list, while "x", "x-3" or "x-20" fall through to the shorter one; a null wsdlId
            // throws NullReferenceException at Split.
            var idMembers = wsdlId.Split('-');
            if ((1 < idMembers.Length) && idMembers[1] == "2")
            {
                // Thirteen versions in ascending order, including "3.7.2" and "4.1", which the
                // other list lacks; every call builds new instances.
                return new List<OpenApiVersion>()
                {
                    new OpenApiVersion(2, 0),
                    new OpenApiVersion(2, 1),
                    new OpenApiVersion(2, 2),
                    new OpenApiVersion(2, 3),
                    new OpenApiVersion(2, 4),
                    new OpenApiVersion(3, 0),
                    new OpenApiVersion(3, 1),
                    new OpenApiVersion(3, 5),
                    new OpenApiVersion(3, 6),
                    new OpenApiVersion(3, 7),
                    new OpenApiVersion("3.7.2"),
                    new OpenApiVersion(4, 0),
                    new OpenApiVersion(4, 1)
                }.ToArray();
            }
            // Eleven versions, the same sequence without "3.7.2" and "4.1".
            return new List<OpenApiVersion>()
                {
                    new OpenApiVersion(2, 0),
                    new OpenApiVersion(2, 1),
                    new OpenApiVersion(2, 2),
                    new OpenApiVersion(2, 3),
                    new OpenApiVersion(2, 4),
                    new OpenApiVersion(3, 0),
                    new OpenApiVersion(3, 1),
                    new OpenApiVersion(3, 5),
                    new OpenApiVersion(3, 6),
                    new OpenApiVersion(3, 7),
                    new OpenApiVersion(4, 0)
                }.ToArray();
        }

        /// <summary>
        /// Builds the "major.minor" text so it matches the switch keys in the string constructor;
        /// (3, 7) becomes "3.7" and the revision stays 0.
        /// </summary>
        public OpenApiVersion(int major, int minor)
            : this(string.Format("{0}.{1}", major, minor))
        {
        }

        public OpenApiVersion(string version)
        {
            // The text needs at least two dot-separated numeric parts: "4" throws
            // IndexOutOfRangeException and "a.b" throws FormatException from int.Parse.
            var subVersions = version.Split('.');
            m_Major = int.Parse(subVersions[0]);
            m_Minor = int.Parse(subVersions[1]);
            if (2 < subVersions.Length)
            {
                // Any fourth part is ignored; without a third part the field keeps its default of
                // zero.
                m_Revision = int.Parse(subVersions[2]);
            }
            m_FunctionVersions = new List<FunctionVersion>();
            // The switch matches the original text, not the parsed numbers, so "3.7.0" or "03.7"
            // parse fine but match no case and leave the list empty.
            switch (version)
            {
                // 4 entries; Authentication is absent at this level.
                case "2.0":
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Setup, "1.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeD, "2.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeS, "2.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrint, "1.0"));
                    break;
                // Adds Authentication for 5 entries; every other type moves up one minor step.
                case "2.1":
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Setup, "1.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Authentication, "1.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeD, "2.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeS, "2.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrint, "1.1"));
                    break;
                // Adds OtherA at 1.0 for 6 entries; PullPrint stays at 1.1.
                case "2.2":
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Setup, "1.2"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Authentication, "1.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeD, "2.2"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeS, "2.2"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrint, "1.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.OtherA, "1.0"));
                    break;
                // Same as 2.2 except Setup at 1.3.
                case "2.3":
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Setup, "1.3"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Authentication, "1.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeD, "2.2"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeS, "2.2"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrint, "1.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.OtherA, "1.0"));
                    break;
                // Setup jumps to 2.0 and JobLog first appears, giving 7 entries.
                case "2.4":
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Setup, "2.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Authentication, "1.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeD, "2.2"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeS, "2.2"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrint, "1.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.OtherA, "1.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.JobLog, "1.0"));
                    break;
                // 11 entries: adds AuthenticationBrowser, ScanBrowser, PullPrintBrowser,
                // ScreenSaver and BrowserLauncher, while JobLog is absent.
                case "3.0":
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Setup, "2.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Authentication, "2.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeD, "3.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeS, "3.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrint, "2.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.OtherA, "1.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.AuthenticationBrowser, "1.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanBrowser, "1.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrintBrowser, "1.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScreenSaver, "1.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.BrowserLauncher, "1.0"));
                    break;
                // Differs from 3.0 in Setup, Authentication, ScanTypeD, PullPrint and ScanBrowser;
                // ScanTypeS stays at 3.0, so a function version need not follow the API version.
                case "3.1":
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Setup, "2.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Authentication, "2.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeD, "3.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeS, "3.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrint, "2.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.OtherA, "1.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.AuthenticationBrowser, "1.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanBrowser, "1.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrintBrowser, "1.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScreenSaver, "1.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.BrowserLauncher, "1.0"));
                    break;
                // Every type at 3.5 and JobLog returns, giving 12 entries.
                case "3.5":
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Setup, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Authentication, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeD, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeS, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrint, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.OtherA, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.AuthenticationBrowser, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanBrowser, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrintBrowser, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScreenSaver, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.BrowserLauncher, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.JobLog, "3.5"));
                    break;
                // Only Setup moves to 3.6; JobLog is absent again, giving 11 entries.
                case "3.6":
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Setup, "3.6"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Authentication, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeD, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeS, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrint, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.OtherA, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.AuthenticationBrowser, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanBrowser, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrintBrowser, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScreenSaver, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.BrowserLauncher, "3.5"));
                    break;
                // 12 entries with JobLog; Setup at 3.7, OtherA, ScreenSaver and BrowserLauncher
                // stay at 3.5, and the rest are at 3.6.
                case "3.7":
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Setup, "3.7"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Authentication, "3.6"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeD, "3.6"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeS, "3.6"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrint, "3.6"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.OtherA, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.AuthenticationBrowser, "3.6"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanBrowser, "3.6"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrintBrowser, "3.6"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScreenSaver, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.BrowserLauncher, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.JobLog, "3.6"));
                    break;
                // The only three-part key, reachable only through the string constructor as
                // GetOpenApiVersions does; Setup goes to 3.8 and five types to 3.7.
                case "3.7.2":
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Setup, "3.8"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Authentication, "3.7"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeD, "3.7"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeS, "3.7"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrint, "3.6"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.OtherA, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.AuthenticationBrowser, "3.7"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanBrowser, "3.7"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrintBrowser, "3.6"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScreenSaver, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.BrowserLauncher, "3.5"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.JobLog, "3.6"));
                    break;
                // 13 entries: every type at 4.0, with GeneralBrowser added.
                case "4.0":
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Setup, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Authentication, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeD, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeS, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrint, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.OtherA, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.AuthenticationBrowser, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanBrowser, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrintBrowser, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScreenSaver, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.BrowserLauncher, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.GeneralBrowser, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.JobLog, "4.0"));
                    break;
                // Setup, Authentication and AuthenticationBrowser move to 4.1; the other ten stay
                // at 4.0.
                case "4.1":
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Setup, "4.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.Authentication, "4.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeD, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanTypeS, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrint, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.OtherA, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.AuthenticationBrowser, "4.1"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScanBrowser, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.PullPrintBrowser, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.ScreenSaver, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.BrowserLauncher, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.GeneralBrowser, "4.0"));
                    m_FunctionVersions.Add(new FunctionVersion(OpenApiApplicationType.JobLog, "4.0"));
                    break;
            }
        }

        /// <summary>
        /// Gives the same text as VersionString for non-negative revisions: revision 0 prints two
        /// parts, revision 2 prints three.
        /// </summary>
        public override string ToString()
        {
            return 0 < m_Revision ? string.Format("{0}.{1}.{2}", m_Major, m_Minor, m_Revision) : string.Format("{0}.{1}", m_Major, m_Minor);
        }

        IEnumerator<FunctionVersion> IEnumerable<FunctionVersion>.GetEnumerator()
        {
            // The lock is held only while the enumerator is created, not while it is walked; the
            // list itself is not changed after construction.
            lock (((ICollection)m_FunctionVersions).SyncRoot)
            {
                return m_FunctionVersions.GetEnumerator();
            }
        }

        /// <summary>
        /// Non-generic path with the same behaviour as the generic enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (((ICollection)m_FunctionVersions).SyncRoot)
            {
                return m_FunctionVersions.GetEnumerator();
            }
        }
    }
}
