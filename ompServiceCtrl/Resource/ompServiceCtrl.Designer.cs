namespace ompServiceCtrl.Resource {
    /// <summary>
    ///   Class for looking up resources.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ompServiceCtrl {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ompServiceCtrl() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ompServiceCtrl.Resource.ompServiceCtrl", typeof(ompServiceCtrl).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_JobSend_Error_01 {
            get {
                return ResourceManager.GetString("Notify_JobSend_Error_01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_JobSend_Error_02 {
            get {
                return ResourceManager.GetString("Notify_JobSend_Error_02", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_JobSend_Error_03 {
            get {
                return ResourceManager.GetString("Notify_JobSend_Error_03", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_JobSend_Error_04 {
            get {
                return ResourceManager.GetString("Notify_JobSend_Error_04", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_JobSend_Error_05 {
            get {
                return ResourceManager.GetString("Notify_JobSend_Error_05", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_JobSend_Error_06 {
            get {
                return ResourceManager.GetString("Notify_JobSend_Error_06", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_JobSend_Error_07 {
            get {
                return ResourceManager.GetString("Notify_JobSend_Error_07", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_JobSend_Error_08 {
            get {
                return ResourceManager.GetString("Notify_JobSend_Error_08", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_JobSend_Error_09 {
            get {
                return ResourceManager.GetString("Notify_JobSend_Error_09", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_ServerAccessError_01 {
            get {
                return ResourceManager.GetString("Notify_ServerAccessError_01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_ServerAccessError_02 {
            get {
                return ResourceManager.GetString("Notify_ServerAccessError_02", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_ServerAccessError_03 {
            get {
                return ResourceManager.GetString("Notify_ServerAccessError_03", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_ServerAccessError_04 {
            get {
                return ResourceManager.GetString("Notify_ServerAccessError_04", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_ServerAccessError_05 {
            get {
                return ResourceManager.GetString("Notify_ServerAccessError_05", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_ServerAccessError_06 {
            get {
                return ResourceManager.GetString("Notify_ServerAccessError_06", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_ServerAccessError_07 {
            get {
                return ResourceManager.GetString("Notify_ServerAccessError_07", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_ServerAccessWait_01 {
            get {
                return ResourceManager.GetString("Notify_ServerAccessWait_01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_ServerAccessWait_02 {
            get {
                return ResourceManager.GetString("Notify_ServerAccessWait_02", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_ServerAccessWait_03 {
            get {
                return ResourceManager.GetString("Notify_ServerAccessWait_03", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_ServerAccessWait_04 {
            get {
                return ResourceManager.GetString("Notify_ServerAccessWait_04", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_ServerAccessWait_05 {
            get {
                return ResourceManager.GetString("Notify_ServerAccessWait_05", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_ServerAccessWait_06 {
            get {
                return ResourceManager.GetString("Notify_ServerAccessWait_06", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string Notify_ServerAccessWait_07 {
            get {
                return ResourceManager.GetString("Notify_ServerAccessWait_07", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMessage_Lang_Count {
            get {
                return ResourceManager.GetString("NotifyMessage_Lang_Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Pri_Success_01 {
            get {
                return ResourceManager.GetString("NotifyMsg_Pri_Success_01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Pri_Success_02 {
            get {
                return ResourceManager.GetString("NotifyMsg_Pri_Success_02", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Pri_Success_03 {
            get {
                return ResourceManager.GetString("NotifyMsg_Pri_Success_03", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Pri_Success_04 {
            get {
                return ResourceManager.GetString("NotifyMsg_Pri_Success_04", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Pri_Success_05 {
            get {
                return ResourceManager.GetString("NotifyMsg_Pri_Success_05", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Pri_Success_06 {
            get {
                return ResourceManager.GetString("NotifyMsg_Pri_Success_06", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Pri_Success_07 {
            get {
                return ResourceManager.GetString("NotifyMsg_Pri_Success_07", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Pri_Success_08 {
            get {
                return ResourceManager.GetString("NotifyMsg_Pri_Success_08", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Pri_Success_09 {
            get {
                return ResourceManager.GetString("NotifyMsg_Pri_Success_09", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Sec_Success_01 {
            get {
                return ResourceManager.GetString("NotifyMsg_Sec_Success_01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Sec_Success_02 {
            get {
                return ResourceManager.GetString("NotifyMsg_Sec_Success_02", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Sec_Success_03 {
            get {
                return ResourceManager.GetString("NotifyMsg_Sec_Success_03", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Sec_Success_04 {
            get {
                return ResourceManager.GetString("NotifyMsg_Sec_Success_04", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Sec_Success_05 {
            get {
                return ResourceManager.GetString("NotifyMsg_Sec_Success_05", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Sec_Success_06 {
            get {
                return ResourceManager.GetString("NotifyMsg_Sec_Success_06", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Sec_Success_07 {
            get {
                return ResourceManager.GetString("NotifyMsg_Sec_Success_07", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Sec_Success_08 {
            get {
                return ResourceManager.GetString("NotifyMsg_Sec_Success_08", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string NotifyMsg_Sec_Success_09 {
            get {
                return ResourceManager.GetString("NotifyMsg_Sec_Success_09", resourceCulture);
            }
        }
    }
}
