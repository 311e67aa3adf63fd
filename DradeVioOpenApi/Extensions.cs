/*
 * Small helpers shared by the OpenAPI classes: byte-array comparison, a compact hexadecimal
 * timestamp, grouping of OpenApiApplicationType values into authentication and application kinds,
 * and a lenient string-to-int conversion that yields 0 instead of throwing.
 */
using System;
using System.Xml.XPath;

namespace DradeVio.OpenApi
{
    /// <summary>
    /// 拡張メソッドを提供します。
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// 指定したバイト配列と、同一かどうかを返します。
        /// </summary>
        /// <param name="source">バイト配列1。</param>
        /// <param name="compare">バイト配列2。</param>
        /// <returns>一致する場合はTrue、それ以外はfalse。</returns>
        public static bool Equals(this byte[] source, byte[] compare)
        {
            // Arrays of different lengths differ at once. Otherwise each position is compared in
            // order and the first mismatch returns false, so two empty arrays are equal. A null
            // argument throws NullReferenceException here.
            if (source.Length != compare.Length)
            {
                return false;
            }

            for (int i = 0; i < source.Length; i++)
            {
                if (source[i] != compare[i])
                {
                    return false;
                }
            }

            return true;

        }

        /// <summary>
        /// OpenAPI仕様に従った日時文字列を返します。
        /// </summary>
        /// <param name="dateTime">DateTimeオブジェクト。</param>
        /// <returns>日時文字列。</returns>
        public static string ToHexString(this DateTime dateTime)
        {
            // Each field becomes uppercase hex, zero-padded to two digits for month through second
            // and four for milliseconds, giving a fixed 14-character string with no year. For
            // example, 31 December 23:59:58.123 gives 0C, 1F, 17, 3B, 3A and 007B, which join as
            // 0C1F173B3A007B.
            return string.Format(
                "{0}{1}{2}{3}{4}{5}",
                dateTime.Month.ToString("X2"),
                dateTime.Day.ToString("X2"),
                dateTime.Hour.ToString("X2"),
                dateTime.Minute.ToString("X2"),
                dateTime.Second.ToString("X2"),
                dateTime.Millisecond.ToString("X4"));
        }

        /// <summary>
        /// アプリケーションの種類が認証の場合にtrueを返します。
        /// </summary>
        /// <param name="applicationType">アプリケーションの種類。</param>
        /// <returns>アプリケーションの種類が認証の場合はtrue。</returns>
        public static bool IsAuthentication(this OpenApiApplicationType applicationType)
        {

            // Only the two authentication kinds return true; any other value, such as Setup,
            // returns false.
            switch (applicationType)
            {
                case OpenApiApplicationType.Authentication:
                case OpenApiApplicationType.AuthenticationBrowser:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// アプリケーションの種類がアプリケーションの場合にtrueを返します。
        /// </summary>
        /// <param name="applicationType">アプリケーションの種類。</param>
        /// <returns>アプリケーションの種類がアプリケーションの場合はtrue。</returns>
        public static bool IsApplication(this OpenApiApplicationType applicationType)
        {

            // Five scan, pull-print and browser kinds count as applications. Values such as
            // OtherA, ScreenSaver or JobLog return false both here and from IsAuthentication.
            switch (applicationType)
            {
                case OpenApiApplicationType.ScanTypeD:
                case OpenApiApplicationType.PullPrint:
                case OpenApiApplicationType.ScanBrowser:
                case OpenApiApplicationType.PullPrintBrowser:
                case OpenApiApplicationType.GeneralBrowser:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 解析してint値に変換します。
        /// </summary>
        /// <param name="val">解析する文字列。</param>
        /// <returns>変換した値。変換できなかった場合は0。</returns>
        public static int ToInt(this string val)
        {
            // Null, empty or unparsable text such as "abc" leaves the result at 0, while "42"
            // gives 42, so a real 0 cannot be told from a failed parse.
            int result = 0;
            int parsed;
            if (!string.IsNullOrEmpty(val) && int.TryParse(val, out parsed))
            {
                result = parsed;
            }

            return result;
        }
    }
}
