/*
 * Represents an OpenAPI function version as an application type, a major and minor number and an
 * optional special string, and converts it to and from display text, System.Version and a small
 * XML form. The string constructor reads the same display form that ToString writes, and Parse
 * reads the child elements that ToXmlString writes, so each pair carries type, major and minor
 * across. Ordering and the == and != operators rank by type, then major, then minor through the
 * static Compare, while Equals also requires equal Special strings. Instances are mutable through
 * their setters, and Clone copies all four fields into a new object.
 */
using System;
using System.Xml;
using System.Text;

namespace DradeVio.OpenApi
{
    /// <summary>
    /// Definition of scenario type.
    /// </summary>
    public enum OpenApiApplicationType
    {
        /// <summary>
        /// ScanTypeD.
        /// </summary>
        ScanTypeD = 1,
        /// <summary>
        /// ScanTypeS.
        /// </summary>
        ScanTypeS = 2,
        /// <summary>
        /// PullPrint.
        /// </summary>
        PullPrint = 3,
        /// <summary>
        /// JobLog.
        /// </summary>
        JobLog = 4,
        /// <summary>
        /// Authentication.
        /// </summary>
        Authentication = 5,
        /// <summary>
        /// Setup.
        /// </summary>
        Setup = 6,
        /// <summary>
        /// AuthenticationBrowser.
        /// </summary>
        AuthenticationBrowser = 7,
        /// <summary>
        /// ScanBrowser.
        /// </summary>
        ScanBrowser = 8,
        /// <summary>
        /// PullPrintBrowser.
        /// </summary>
        PullPrintBrowser = 9,
        /// <summary>
        /// ScreenSaver.
        /// </summary>
        ScreenSaver = 10,
        /// <summary>
        /// BrowserLauncher.
        /// </summary>
        BrowserLauncher = 11,
        /// <summary>
        /// GeneralBrowser
        /// </summary>
        GeneralBrowser = 12,
        /// <summary>
        /// OtherA.
        /// </summary>
        OtherA = 200
    }

    /// <summary>
    /// OpenAPI Function Version clas.
    /// </summary>
    [Serializable]
    public class FunctionVersion : IComparable<FunctionVersion>, IComparable
    {
        /// <summary>
        /// Ordering key: Compare ranks on the integer value of this field before the version
        /// numbers are looked at.
        /// </summary>
        private OpenApiApplicationType m_ApplicationType;
        private int m_Major;
        private int m_Minor;
        /// <summary>
        /// Every constructor sets this to an empty string; only the Special setter, Parse and Clone
        /// give it another value.
        /// </summary>
        private string m_Special;

        /// <summary>
        /// Initialize FunctionVersion.
        /// </summary>
        public FunctionVersion()
            : this( OpenApiApplicationType.Setup, 1, 0 )
        {

        }

        /// <summary>
        /// Initialize FunctionVersion.
        /// </summary>
        /// <param name="applicationType">OpenApiApplicationType</param>
        /// <param name="version">Function-Version string.</param>
        public FunctionVersion( OpenApiApplicationType applicationType, string version )
            : this( applicationType, new Version( version ) )
        {
        }

        /// <summary>
        /// Initialize FunctionVersion.
        /// </summary>
        /// <param name="applicationType">OpenApiApplicationType</param>
        /// <param name="version">Function-Version.</param>
        public FunctionVersion( OpenApiApplicationType applicationType, Version version )
            : this( applicationType, version.Major, version.Minor )
        {
        }

        /// <summary>
        /// Initialize FunctionVersion.
        /// </summary>
        /// <param name="type">OpenApiApplicationType</param>
        /// <param name="major">Function-Version Major.</param>
        /// <param name="minor">Function-Version Minor.</param>
        public FunctionVersion( OpenApiApplicationType type, int major, int minor )
        {
            // Major and minor are stored as given, with no range check, so negative numbers are
            // kept as they are.
            m_ApplicationType = type;
            m_Major = major;
            m_Minor = minor;
            m_Special = string.Empty;
        }

        /// <summary>
        /// Initialize FunctionVersion.
        /// </summary>
        /// <param name="functionVersion">Function-Version name.</param>
        public FunctionVersion( string functionVersion )
        {
            // Null and empty input are rejected together with ArgumentNullException, before Split
            // is reached.
            if ( string.IsNullOrEmpty( functionVersion ) )
                throw new ArgumentNullException( "functionVersion" );

            // Every space-separated word except the last names the type, and the last word is the
            // version. For example, "Scan Type-D 1.0" splits into "Scan", "Type-D" and "1.0".
            string[] names = functionVersion.Split( c_Space );
            string name = names[0];
            // The loop joins the middle words with no separator and stops before the last word. In
            // the example it builds "ScanType-D", and for a single-word name such as "PullPrint
            // 2.1" it does not run at all.
            for ( int index = 1; index < names.Length - 1; index++ )
            {
                name += names[index];
            }
            // Removing hyphens turns "ScanType-D" into the enum name ScanTypeD, so display names
            // from ToString such as "Authentication Browser" parse back. Enum.Parse throws
            // ArgumentException for a name that matches no member.
            m_ApplicationType = (OpenApiApplicationType)Enum.Parse( typeof( OpenApiApplicationType ), name.Replace("-",string.Empty) );
            // System.Version needs at least two numeric components, so a lone "1" or a non-numeric
            // last word throws here. Any build or revision part is dropped.
            Version version = new Version( names[names.Length - 1] );
            m_Major = version.Major;
            m_Minor = version.Minor;
            m_Special = string.Empty;
        }

        /// <summary>
        /// ScenarioType.
        /// </summary>
        public OpenApiApplicationType ApplicationType
        {
            get { return m_ApplicationType; }
            set { m_ApplicationType = value; }
        }

        /// <summary>
        /// Major version of function-version.
        /// </summary>
        public int Major
        {
            get { return m_Major; }
            set { m_Major = value; }
        }

        /// <summary>
        /// Minor version of function-version.
        /// </summary>
        public int Minor
        {
            get { return m_Minor; }
            set { m_Minor = value; }
        }

        /// <summary>
        /// Special version.
        /// </summary>
        public string Special
        {
            get { return m_Special; }
            set { m_Special = value; }
        }

        /// <summary>
        /// If use the UserAuthenticationBrowser, Set OpenApiApplicationType is the this browser and return true.
        /// </summary>
        public bool UseWebBrowser
        {
            // True only for the five browser-based types. ScreenSaver, OtherA and the non-browser
            // scenario types return false.
            get
            {
                switch ( m_ApplicationType )
                {
                    case OpenApiApplicationType.AuthenticationBrowser:
                    case OpenApiApplicationType.ScanBrowser:
                    case OpenApiApplicationType.PullPrintBrowser:
                    case OpenApiApplicationType.BrowserLauncher:
                    case OpenApiApplicationType.GeneralBrowser:
                        return true;
                    default:
                        return false;
                }
            }
        }


        /// <summary>
        /// Equal operator
        /// </summary>
        /// <param name="x">First value</param>
        /// <param name="y">Compare value</param>
        /// <returns>True is valued is equal.</returns>
        static public bool operator == ( FunctionVersion x, FunctionVersion y )
        {
            // The casts to object compare references and avoid calling this operator again. Two
            // nulls count as equal, and one null against an object counts as unequal.
            if ( (object)x == null )
                return (object)y == null;
            else if ( (object)y == null )
                return false;
            // Compare ignores Special, so two versions that differ only in Special are == here but
            // not Equals.
            return Compare( x, y ) == 0;
        }

        /// <summary>
        /// Not equal operator
        /// </summary>
        /// <param name="x">First value</param>
        /// <param name="y">Compare value</param>
        /// <returns>True is valued is not equal.</returns>
        static public bool operator != ( FunctionVersion x, FunctionVersion y )
        {
            // Mirrors operator == with the result inverted, using the same null rules and the same
            // Special-blind comparison.
            if ( (object)x == null )
                return (object)y != null;
            else if ( (object)y == null )
                return true;
            return !( Compare( x, y ) == 0 );
        }

        /// <summary>
        /// Get HashCode.
        /// </summary>
        /// <returns>HashCode</returns>
        public override int GetHashCode()
        {
            // Each part is shifted into its own bit range. For example, ScanTypeD 2.3 gives 1 ^ (2
            // << 8) ^ (3 << 16) = 1 + 512 + 196608 = 197121. Special is not part of the hash.
            return (int)m_ApplicationType ^ ( m_Major << 8 ) ^ ( m_Minor << 16 );
        }

        /// <summary>
        /// The parameterless constructor sets Setup 1.0, and every field is then overwritten, so
        /// the copy matches this instance in type, numbers and Special.
        /// </summary>
        public FunctionVersion Clone()
        {
            FunctionVersion ret = new FunctionVersion();
            ret.ApplicationType = this.m_ApplicationType;
            ret.Major = this.m_Major;
            ret.Minor = this.m_Minor;
            ret.Special = this.m_Special;
            return ret;
        }

        #region IEquatable method.
        /// <summary>
        /// Compare FunctionVersion object.
        /// </summary>
        /// <param name="obj">FunctionVersion object</param>
        /// <returns>True is obj equal this</returns>
        public override bool Equals( object obj )
        {
            // A non-FunctionVersion argument becomes null through "as", and the typed overload
            // then returns false.
            return Equals( obj as FunctionVersion );
        }

        /// <summary>
        /// Compare FunctionVersion object.
        /// </summary>
        /// <param name="version">FunctionVersion object</param>
        /// <returns>True is obj equal this</returns>
        public bool Equals( FunctionVersion version )
        {
            // This goes through the overloaded operator, which returns true for a null argument
            // without touching its members.
            if ( version == null )
                return false;

            if ( !version.ApplicationType.Equals( m_ApplicationType ) )
                return false;
            if ( !version.Major.Equals( m_Major ) )
                return false;
            if ( !version.Minor.Equals( m_Minor ) )
                return false;
            // Special is compared as a string by value, so Equals is stricter than Compare and the
            // operators.
            if ( version.Special != m_Special )
                return false;

            return true;
        }
        #endregion

        /// <summary>
        /// Get Function-Version string.
        /// </summary>
        /// <returns>Function-Version string.</returns>
        public override string ToString()
        {
            // The switch maps each enum value to its display name. The two scan types get a
            // hyphenated second word, which the string constructor strips again when parsing.
            StringBuilder ret = new StringBuilder();
            switch ( m_ApplicationType )
            {
                case OpenApiApplicationType.ScanTypeD:
                    ret.Append( "Scan Type-D" );
                    break;
                case OpenApiApplicationType.ScanTypeS:
                    ret.Append( "Scan Type-S" );
                    break;
                case OpenApiApplicationType.PullPrint:
                    ret.Append( "PullPrint" );
                    break;
                case OpenApiApplicationType.JobLog:
                    ret.Append( "JobLog" );
                    break;
                case OpenApiApplicationType.Authentication:
                    ret.Append( "Authentication" );
                    break;
                case OpenApiApplicationType.Setup:
                    ret.Append( "Setup" );
                    break;
                case OpenApiApplicationType.AuthenticationBrowser:
                    ret.Append( "Authentication Browser" );
                    break;
                case OpenApiApplicationType.ScanBrowser:
                    ret.Append( "Scan Browser" );
                    break;
                case OpenApiApplicationType.PullPrintBrowser:
                    ret.Append( "PullPrint Browser" );
                    break;
                case OpenApiApplicationType.ScreenSaver:
                    ret.Append( "ScreenSaver" );
                    break;
                case OpenApiApplicationType.BrowserLauncher:
                    ret.Append( "BrowserLauncher" );
                    break;
                case OpenApiApplicationType.OtherA:
                    ret.Append( "OtherA" );
                    break;
                case OpenApiApplicationType.GeneralBrowser:
                    ret.Append( "General Browser" );
                    break;
            }
            // Only major and minor are appended after a space, for example "Scan Type-D 1.0".
            // Special never appears in this text.
            ret.Append( string.Format( " {0}.{1}", m_Major, m_Minor ) );
            return ret.ToString();
        }

        /// <summary>
        /// Get System.Version
        /// </summary>
        /// <returns>System.Version</returns>
        public Version ToVersion()
        {
            // The result has only major and minor components, matching what the constructors keep
            // from a parsed System.Version.
            return new Version( m_Major, m_Minor );
        }

        /// <summary>
        /// Get Major.Minor version format.
        /// </summary>
        /// <returns>Major.Minor</returns>
        public string ToVersionString()
        {
            // Same number format as the tail of ToString, without the type name, for example
            // "1.0".
            return string.Format("{0}.{1}", m_Major, m_Minor );
        }

        /// <summary>
        /// Updates this instance in place from the direct children of source. Elements with other
        /// names are ignored, and a missing element leaves the matching field unchanged.
        /// </summary>
        public void Parse( XmlNode source )
        {
            if ( source == null )
                throw new ArgumentNullException( "source" );
            foreach ( XmlNode node in source.ChildNodes )
            {
                switch ( node.Name )
                {
                    case "ApplicationType":
                        int type;
                        // Any integer is cast to the enum even if no member has that value.
                        // Non-numeric text falls back to Setup.
                        if ( int.TryParse( node.InnerText, out type ) )
                            m_ApplicationType = (OpenApiApplicationType)type;
                        else
                            m_ApplicationType = OpenApiApplicationType.Setup;
                        break;
                    case "Major":
                        // int.TryParse writes 0 to the field when the text is not a number, so a
                        // malformed Major element resets the value rather than leaving it.
                        int.TryParse( node.InnerText, out m_Major );
                        break;
                    case "Minor":
                        int.TryParse( node.InnerText, out m_Minor );
                        break;
                    case "Special":
                        // Taken as raw inner text with no trimming, so surrounding whitespace
                        // becomes part of Special and affects Equals.
                        m_Special = node.InnerText;
                        break;
                }
            }
        }

        public string ToXmlString()
        {
            // Writes the same element names that Parse reads, with the type as its integer value.
            // For example, Setup 1.0 with an empty Special gives ApplicationType 6, Major 1 and
            // Minor 0.
            return string.Format( "<FunctionVersion><ApplicationType>{0}</ApplicationType><Major>{1}</Major><Minor>{2}</Minor><Special>{3}</Special></FunctionVersion>", ((int)m_ApplicationType).ToString(), m_Major.ToString(), m_Minor.ToString(), m_Special );
        }

        #region IComparer members
        /// <summary>
        /// Compare FunctionVersion object.
        /// </summary>
        /// <param name="other">FunctionVersion object</param>
        public int CompareTo( FunctionVersion other )
        {
            // Compare requires both arguments to be non-null.
            return Compare( this, other );
        }
        
        /// <summary>
        /// Compare FunctionVersion object.
        /// </summary>
        /// <param name="other">FunctionVersion object</param>
        public int CompareTo( object other )
        {
            // A non-FunctionVersion argument becomes null through "as" before it reaches Compare.
            return Compare( this, (other as FunctionVersion) );
        }

        /// <summary>
        /// Compare two FunctionVersion objects.
        /// </summary>
        /// <param name="x">FunctionVersion object</param>
        /// <param name="y">FunctionVersion object</param>
        static public int Compare( FunctionVersion x, FunctionVersion y )
        {
            // Raw differences are returned rather than -1, 0 or 1, so callers should look only at
            // the sign. For example, Setup (6) against PullPrint (3) returns 3, meaning x sorts
            // after y whatever their version numbers are.
            int appResult = (int)x.ApplicationType - (int)y.ApplicationType;
            if ( appResult == 0 )
            {
                int majorResult = x.m_Major - y.m_Major;
                if ( majorResult == 0 )
                    return x.m_Minor - y.m_Minor;
                return majorResult;
            }
            return appResult;
        }
        #endregion

        /// <summary>
        /// The single separator that the string constructor splits on, so tabs or other whitespace
        /// between words are not treated as separators.
        /// </summary>
        private static char[] c_Space = new char[] { ' ' };
    }
}
