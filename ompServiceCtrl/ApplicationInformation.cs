/*
 * Holds one path string, empty by default, and Copy produces a separate instance carrying the same
 * path, so later edits to one object leave the other alone.
 */
using System;

namespace ompServiceCtrl
{
    // Use when update ApplicationInfoIndex. (COM->C#)
    public class ApplicationInformation
    {
        private string m_sCurrentPath;

        public ApplicationInformation()
        {
            m_sCurrentPath = String.Empty;
        }

        /// <summary>
        /// Stores the argument as given, so passing null leaves CurrentPath null rather than empty.
        /// </summary>
        public ApplicationInformation(string sCurrentPath)
        {
            m_sCurrentPath = sCurrentPath;
        }

        public string CurrentPath
        {
            get { return m_sCurrentPath; }
            set { m_sCurrentPath = value; }
        }

        public ApplicationInformation Copy()
        {
            ApplicationInformation objCopy = new ApplicationInformation();
            objCopy.CurrentPath = this.CurrentPath;
            return objCopy;
        }
    }
}
