using System.Collections.Generic;
using System.Linq;

namespace PE.Common
{
    /// <summary>
    /// 工具程序的命令行参数
    /// </summary>
    static class ToolCommand
    {
        /// <summary>
        /// The switch form of a name, for example exit becomes /exit.
        /// </summary>
        public static string GetArgument(string name)
        {
            return "/" + name;
        }

        public static string GetQuotedArgument(string name)
        {
            return Quote(GetArgument(name));
        }

        /// <summary>
        /// The switch and its value, each in double quotes, for example "/path" "value".
        /// </summary>
        public static string GetQuotedArgument(string name, string value)
        {
            return GetQuotedArgument(name) + " " + Quote(value);
        }

        /// <summary>
        /// Joins arguments that are already quoted.
        /// </summary>
        public static string CombineArguments(IEnumerable<string> arguments)
        {
            return string.Join(" ", arguments);
        }

        public static string CombineUnquotedArguments(IEnumerable<string> arguments)
        {
            return CombineArguments(arguments.Select(Quote));
        }

        static string Quote(string argument)
        {
            return "\"" + argument + "\"";
        }
    }
}
