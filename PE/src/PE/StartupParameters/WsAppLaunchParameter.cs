/*
 * Parses a URI with the scheme prefix whose remainder is Base64-encoded UTF-8 JSON, and pulls
 * three string fields from the client_actions content. Parse checks the prefix and decodes the
 * text, then ParseJson applies precompiled regular expressions rather than a JSON parser, and
 * ExtractRegexGroup reads each field. Any failure is written to Trace and returns null. A field
 * that is not found is left null in the returned WsAppLaunchData.
 */
using System;
using System.Text.RegularExpressions;

namespace PE.StartupParameters
{
    /// <summary>
    /// Syromex App Launch Protocol参数处理类
    /// 负责解析和处理wsapplaunch://协议传递的参数
    /// </summary>
    internal class WsAppLaunchParameter
    {
        // Syromex App Launch协议前缀
        private const string Scheme = "wsapplaunch://";
        
        /// <summary>
        /// 解析wsapplaunch:// URI字符串
        /// </summary>
        /// <param name="uriString">完整的URI字符串，如 wsapplaunch://eyJjbGllbnRfYWN0aW9uc...</param>
        /// <returns>解析后的WsAppLaunchData对象，如果解析失败则返回null</returns>
        public static WsAppLaunchData Parse(string uriString)
        {
            if (string.IsNullOrEmpty(uriString))
                return null;

            try
            {
                // 1. 检查URI是否以wsapplaunch://开头
                if (!uriString.StartsWith(Scheme, StringComparison.OrdinalIgnoreCase))
                    return null;

                // 2. 提取Base64编码的部分
                string base64Part = uriString.Substring(Scheme.Length);
                
                // A remainder that is empty or only whitespace is rejected before decoding.
                if (string.IsNullOrEmpty(base64Part) || base64Part.Trim().Length == 0)
                    return null;

                // 3. Base64解码
                byte[] decodedBytes = Convert.FromBase64String(base64Part);
                // The decoded bytes are read as UTF-8 regardless of any byte order mark or
                // declared encoding.
                string jsonString = System.Text.Encoding.UTF8.GetString(decodedBytes);

                // 4. 解析JSON（使用正则表达式提取关键字段）
                return ParseJson(jsonString);
            }
            catch (FormatException ex)
            {
                // Raised by Convert.FromBase64String for invalid characters or a bad length in the
                // remainder.
                System.Diagnostics.Trace.WriteLine(string.Format("WsAppLaunchParameter: Base64 decode failed - {0}", ex.Message));
                return null;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("WsAppLaunchParameter: Parse failed - {0}", ex.Message));
                return null;
            }
        }

        /// <summary>
        /// 从JSON字符串中提取关键字段
        /// </summary>
        /// <param name="json">JSON字符串</param>
        /// <returns>解析后的WsAppLaunchData对象</returns>
        private static WsAppLaunchData ParseJson(string json)
        {
            if (string.IsNullOrEmpty(json))
                return null;

            try
            {
                // 找到client_actions数组中第一个对象的完整内容
                Match clientActionsMatch = ClientActionsRegex.Match(json);
                if (!clientActionsMatch.Success)
                    return null;
                
                // Group 1 runs from the first "{" after the bracket to the first "}" that is
                // followed only by whitespace and "]". For "client_actions":[{"a":1},{"b":2}] the
                // group is {"a":1},{"b":2}, so later objects can be included in the search.
                string clientActionContent = clientActionsMatch.Groups[1].Value;
                
                // 从client_actions内容中提取各个字段
                return new WsAppLaunchData
                {
                    StartUpArgs = ExtractRegexGroup(StartUpArgsRegex, clientActionContent),
                    TrackId = ExtractRegexGroup(TrackIdRegex, clientActionContent),
                    Pid = ExtractRegexGroup(PidRegex, clientActionContent)
                };
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("WsAppLaunchParameter: JSON parse failed - {0}", ex.Message));
                return null;
            }
        }

        // 编译常量正则表达式，避免运行时重复编译
        private static readonly Regex ClientActionsRegex = new Regex(
            @"""client_actions""\s*:\s*\[\s*(\{.*?\})\s*\]", 
            RegexOptions.Compiled | RegexOptions.Singleline);
        
        // 关键字段提取的正则表达式 - 在client_actions中查找
        private static readonly Regex StartUpArgsRegex = new Regex(
            @"""StartUpArgs""\s*:\s*""((?:[^""\\]|\\.)+)""", 
            RegexOptions.Compiled);
        
        /// <summary>
        /// The [^}]* part stops at the first "}", so trackId is found only if it appears in the
        /// data object before any nested closing brace.
        /// </summary>
        private static readonly Regex TrackIdRegex = new Regex(
            @"""data""\s*:\s*\{[^}]*""trackId""\s*:\s*""((?:[^""\\]|\\.)+)""", 
            RegexOptions.Compiled);
        
        /// <summary>
        /// The pid value must be a quoted JSON string; a numeric pid does not match and is returned
        /// as null.
        /// </summary>
        private static readonly Regex PidRegex = new Regex(
            @"""data""\s*:\s*\{[^}]*""pid""\s*:\s*""((?:[^""\\]|\\.)+)""", 
            RegexOptions.Compiled);

        /// <summary>
        /// 从输入字符串中提取正则匹配的组
        /// </summary>
        /// <param name="regex">正则表达式</param>
        /// <param name="input">输入字符串</param>
        /// <returns>匹配的组，如果没有匹配则返回null</returns>
        private static string ExtractRegexGroup(Regex regex, string input)
        {
            // Because each value pattern uses +, an empty string value such as "trackId":"" does
            // not match and also yields null. An escaped quote in a captured value, as in a\"b,
            // comes back as a"b.
            Match match = regex.Match(input);
            // Returns null rather than an empty string when there is no match, so callers can tell
            // a missing field apart. Escape sequences in the JSON string are decoded.
            return match.Success ? Regex.Unescape(match.Groups[1].Value) : null;
        }
    }

    /// <summary>
    /// Syromex App Launch协议解析的数据结构
    /// </summary>
    internal class WsAppLaunchData
    {
        /// <summary>
        /// 启动参数
        /// </summary>
        public string StartUpArgs { get; set; }
        
        /// <summary>
        /// 追踪ID
        /// </summary>
        public string TrackId { get; set; }
        
        /// <summary>
        /// PID
        /// </summary>
        public string Pid { get; set; }
    }
}
