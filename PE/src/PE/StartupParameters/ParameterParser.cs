using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Xml;

namespace PE.StartupParameters
{
    /// <summary>
    /// 启动参数解析
    /// </summary>
    class ParameterParser
    {
        #region ParameterParser - 参数
        public const string MainArg = "-m";
        public const string FileArg = "-f";
        public const string ConvertTypeArg = "-t";
        public const string EntranceArg = "-entrance";
        public const string EntranceArg2 = "/entrance";

        /// <summary>
        /// 生成启动参数
        /// </summary>
        /// <param name="command"></param>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public string GenArguments(string command, params string[] arguments)
        {
            // Joins the command and the arguments with single spaces and adds no quoting, so
            // arguments should arrive already quoted, for example as GenParam output.
            var sbArgs = new StringBuilder();

            sbArgs.Append(command);
            foreach (var arg in arguments)
            {
                sbArgs.Append(" ");
                sbArgs.Append(arg);
            }

            return sbArgs.ToString();
        }
        public string GenParam(string argName, string argument)
        {
            // Both the name and the value are wrapped in double quotes: GenParam("-t", "docx")
            // yields "-t" "docx".
            return $"\"{argName}\" \"{argument}\"";
        }

        /// <summary>
        /// 生成启动pdf文件参数
        /// </summary>
        /// <param name="file"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public string GenFileArguments(string file, string pwd)
        {
            // The -f value is Base64 text, so it holds no spaces or quotes and passes as one
            // token. ParseFileString reverses it: file a.pdf with password x comes back as the
            // entry a.pdf → x.
            return GenParam(FileArg, fileParser.GenFileString(file, pwd));
        }
        public string GenFileArguments(IEnumerable<string> files)
        {
            return GenParam(FileArg, fileParser.GenFileString(files));
        }
        public string GenFileArguments(Dictionary<string, string> files)
        {
            return GenParam(FileArg, fileParser.GenFileString(files));
        }

        public string GenConvertTypeArguments(string type)
        {
            return GenParam(ConvertTypeArg, type);
        }
        public string GenEntranceArguments(string entrance)
        {
            return GenParam(EntranceArg, entrance);
        }

        /// <summary>
        /// 解析启动 appLaunch 协议 URI
        /// </summary>
        /// <param name="args">command line arguments</param>
        /// <returns>解析成功返回 AppLaunchData 对象；否则返回 null</returns>
        public WsAppLaunchData ParseWsAppLaunchUri(string[] args)
        {
            if (args == null || args.Length == 0)
                return null;

            foreach (var item in args)
            {
                // Only the first matching argument is tried; later ones are ignored, even if the
                // first one fails to parse.
                if (!string.IsNullOrEmpty(item) && item.StartsWith("wsapplaunch://", StringComparison.OrdinalIgnoreCase))
                {
                    var data = WsAppLaunchParameter.Parse(item);
                    if (data == null)
                        Trace.WriteLine($"ParseWsAppLaunchUri: Failed to parse URI - {item}");
                    return data;
                }
            }

            return null;
        }

        public Dictionary<string, string> ParseArguments(string[] args, int startIndex = 1)
        {
            var argDic = new Dictionary<string, string>();

            // startIndex defaults to 1, so args[0] is skipped.
            for (int i = startIndex; i < args.Length; ++i)
            {
                // Only tokens that start with '-' or '/' become keys, and a repeated flag keeps
                // its first value. Other tokens that are not consumed as values are ignored.
                if (!argDic.ContainsKey(args[i]) && IsArg(args[i]))
                {
                    int nextIndex = i + 1;
                    if (nextIndex < args.Length)
                    {
                        // The following token is always taken as the value, even when it is itself
                        // a flag. For {app, -m, -f, x} the result is only -m → -f, and x is
                        // skipped because it is not a flag.
                        argDic.Add(args[i], args[nextIndex]);
                        ++i;
                    }
                    else
                    {
                        // A flag in the last position maps to an empty string.
                        argDic.Add(args[i], string.Empty);
                    }
                }
            }

            return argDic;
        }
        public Dictionary<string, string> ParseFileString(string fileString)
        {
            var fileDic = new Dictionary<string, string>();

            try
            {
                // Bad Base64 or bad XML is traced, and an empty dictionary is returned.
                fileParser.ParseFileString(fileDic, fileString);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ParseFileString error");
                Trace.Write(ex);
            }

            return fileDic;
        }

        readonly List<char> argList = new List<char>() { '-', '/' };
        bool IsArg(string arg)
        {
            // A token is a flag when its first character is '-' or '/'; a null or empty token
            // never counts.
            return !string.IsNullOrEmpty(arg) && arg.Length > 0 && argList.IndexOf(arg[0]) >= 0;
        }
        #endregion ParameterParser - 参数

        #region ParameterParser - 文件

        readonly FileParser fileParser = new FileParser();
        /// <summary>
        /// Holds only constant element names, so the single shared instance carries no state
        /// between calls.
        /// </summary>
        class FileParser
        {
            const string xmlFileRoot = "Files";
            const string xmlFile = "File";
            const string xmlPath = "Path";
            const string xmlPwd = "Password";

            /// <summary>
            /// Encodes the XML as UTF-8 bytes and then as Base64, which matches the UTF-8
            /// declaration written by NewXmlDocument and the decoding in Base64ToString.
            /// </summary>
            public string GenFileString(string file, string pwd)
            {
                return StringToBase64(GenFileXml(file, pwd));
            }
            public string GenFileString(IEnumerable<string> files)
            {
                return StringToBase64(GenFileXml(files));
            }
            public string GenFileString(Dictionary<string, string> files)
            {
                return StringToBase64(GenFileXml(files));
            }

            string GenFileXml(string file, string pwd)
            {
                var doc = NewXmlDocument(xmlFileRoot);
                AppendFilePwd(file, pwd, doc);
                return doc.InnerXml;
            }
            /// <summary>
            /// Writes only a Path element, with no Password, so ParseFileXml later pairs each of
            /// these paths with an empty password.
            /// </summary>
            string GenFileXml(IEnumerable<string> files)
            {
                XmlDocument doc = NewXmlDocument(xmlFileRoot);
                foreach (var item in files)
                {
                    XmlElement fileNode = doc.CreateElement(xmlFile);

                    XmlElement pathNode = doc.CreateElement(xmlPath);
                    pathNode.InnerText = item;
                    fileNode.AppendChild(pathNode);

                    doc.DocumentElement.AppendChild(fileNode);
                }

                return doc.InnerXml;
            }
            string GenFileXml(Dictionary<string, string> files)
            {
                XmlDocument doc = NewXmlDocument(xmlFileRoot);
                foreach (var item in files)
                {
                    AppendFilePwd(item.Key, item.Value, doc);
                }

                return doc.InnerXml;
            }

            /// <summary>
            /// Each call appends one File element holding Path and Password to the root, so the
            /// dictionary overload produces one File element per entry.
            /// </summary>
            void AppendFilePwd(string file, string pwd, XmlDocument document)
            {
                XmlElement fileNode = document.CreateElement(xmlFile);

                XmlElement pathNode = document.CreateElement(xmlPath);
                pathNode.InnerText = file;
                fileNode.AppendChild(pathNode);

                XmlElement pwdNode = document.CreateElement(xmlPwd);
                pwdNode.InnerText = pwd;
                fileNode.AppendChild(pwdNode);

                document.DocumentElement.AppendChild(fileNode);
            }

            XmlDocument NewXmlDocument(string rootName)
            {
                // A null XmlResolver stops the document from fetching external resources. The
                // declaration is added before the root element, as XML requires.
                var xmlDocument = new XmlDocument() { XmlResolver = null };
                {
                    var xmlDeclaration = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
                    xmlDocument.AppendChild(xmlDeclaration);
                    XmlElement rootNode = xmlDocument.CreateElement(rootName);
                    xmlDocument.AppendChild(rootNode);
                }

                return xmlDocument;
            }

            public void ParseFileString(Dictionary<string, string> fileDic, string fileString)
            {
                ParseFileXml(fileDic, Base64ToString(fileString));
            }
            /// <summary>
            /// 解析成产品程序的命令行参数
            /// </summary>
            /// <param name="fileDic"></param>
            /// <param name="fileXml"></param>
            void ParseFileXml(Dictionary<string, string> fileDic, string fileXml)
            {
                var doc = new XmlDocument() { XmlResolver = null };
                doc.LoadXml(fileXml);

                // The root's name is not checked. Only child elements named File, compared
                // case-insensitively in the current culture, are read.
                foreach (XmlNode file in doc.DocumentElement.ChildNodes)
                {
                    if (file.Name.Equals(xmlFile, StringComparison.CurrentCultureIgnoreCase))
                    {
                        var path = string.Empty;
                        var pwd = string.Empty;

                        foreach (XmlNode item in file.ChildNodes)
                        {
                            // Text, whitespace and comment nodes inside a File element are
                            // skipped.
                            if (item.NodeType == XmlNodeType.Element)
                            {
                                if (string.Equals(item.Name, xmlPath, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // A path already in the dictionary is not taken, so the first
                                    // File with a given path keeps its password and later
                                    // duplicates add nothing.
                                    if (!fileDic.ContainsKey(item.InnerText))
                                        path = item.InnerText;
                                }
                                else if (string.Equals(item.Name, xmlPwd, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    pwd = item.InnerText;
                                }
                            }
                        }

                        // A File element with no new, non-empty Path adds nothing; one without a
                        // Password maps its path to an empty string.
                        if (!string.IsNullOrEmpty(path))
                            fileDic.Add(path, pwd);
                    }
                }
            }

            /// <summary>
            /// 字符串转base64
            /// </summary>
            /// <param name="str"></param>
            /// <returns></returns>
            string StringToBase64(string str)
            {
                var bytes = Encoding.UTF8.GetBytes(str);
                return Convert.ToBase64String(bytes);
            }
            /// <summary>
            /// base64转字符串
            /// </summary>
            /// <param name="str"></param>
            /// <returns></returns>
            string Base64ToString(string str)
            {
                // Throws on text that is not valid Base64; ParameterParser.ParseFileString catches
                // and traces this.
                var bytes = Convert.FromBase64String(str);
                return Encoding.UTF8.GetString(bytes);
            }
        }
        #endregion ParameterParser - 文件
    }
}
