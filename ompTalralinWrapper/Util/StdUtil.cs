/*
 * Resolves, from user settings, which devices an operation should target and whether MIB queries
 * are switched off for the selected domain. Both methods follow the same chain: SelectedDomainIP
 * picks an entry in DomainInfoList, and GetTargetDevices then uses that entry's
 * SelectedGroupInfo.TMIPAddress to pick an entry in GroupInfoList. Any missing link in the chain
 * ends the lookup early, with null for the device list and false for the flag.
 */
using System;
using System.Collections.Generic;

using ompServiceCtrl;

namespace ompTalralinWrapper.Util
{
    /// <summary>
    /// 将set参数到接口类里的公共函数集
    /// StdUtil class
    /// </summary>
    public class StdUtil {
        /// <summary>
        /// 获取要执行操作的设备列表
        /// </summary>
        public static List<string> GetTargetDevices(UserSettings objUserSettings)
        {
            if
            (
                (objUserSettings == null) ||
                (objUserSettings.ConfigurationSetting == null) ||
                (objUserSettings.ConfigurationSetting.ConnectionInformation == null)
            )
            {
                return null;
            }

            string strDomainIP = objUserSettings.ConfigurationSetting.ConnectionInformation.SelectedDomainIP;

            // A null or empty selection means no domain is chosen, so null is returned rather than
            // an empty list.
            if (String.IsNullOrEmpty(strDomainIP))
            {
                return null;
            }

            DomainInformation di = null;
            // Matching is plain string equality on DomainIPAddress; the first match wins, and any
            // later entry with the same IP is ignored.
            foreach
            (
                DomainInformation _di in objUserSettings.ConfigurationSetting.ConnectionInformation.DomainInfoList
            )
            {
                if (_di.DomainIPAddress == strDomainIP)
                {
                    di = _di.Copy();
                    break;
                }
            }

            if (di == null)
            {
                return null;
            }

            if ((di.SelectedGroupInfo == null) || (String.IsNullOrEmpty(di.SelectedGroupInfo.TMIPAddress)))
            {
                return null;
            }

            // The group is found by TMIPAddress rather than by object reference, so the domain's
            // SelectedGroupInfo only needs the same address as an entry in the shared
            // GroupInfoList.
            string strTMIPAddress = di.SelectedGroupInfo.TMIPAddress;

            GroupInfo gi = null;
            foreach
            (
                GroupInfo _gi in objUserSettings.ConfigurationSetting.ConnectionInformation.GroupInfoList
            )
            {
                if (_gi.TMIPAddress == strTMIPAddress)
                {
                    gi = _gi.Copy();
                    break;
                }
            }

            if (gi == null)
            {
                return null;
            }

            // The list comes from a Copy() of the matched group, not from the loop variable.
            return gi.TargetDeviceList;
        }

        /// <summary>
        /// 获取MIB查询开/关
        /// </summary>
        /// <param name="objUserSettings">用户设定内容</param>
        /// <returns>开/关</returns>
        public static bool GetMIBCommFlag(UserSettings objUserSettings)
        {
            if
            (
                (objUserSettings == null) ||
                (objUserSettings.ConfigurationSetting == null) ||
                (objUserSettings.ConfigurationSetting.ConnectionInformation == null)
            )
            {
                return false;
            }

            string strDomainIP = objUserSettings.ConfigurationSetting.ConnectionInformation.SelectedDomainIP;

            if (String.IsNullOrEmpty(strDomainIP))
            {
                return false;
            }

            DomainInformation di = null;
            foreach
            (
                DomainInformation _di in objUserSettings.ConfigurationSetting.ConnectionInformation.DomainInfoList
            )
            {
                if (_di.DomainIPAddress == strDomainIP)
                {
                    di = _di.Copy();
                    break;
                }
            }

            // When no domain matches, false is returned, the same result as a domain whose MIBOff
            // is false.
            if (di == null)
            {
                return false;
            }

            return di.MIBOff;
        }

    }
}
