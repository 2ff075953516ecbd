namespace System.IO
{
    /// <summary>
    /// LinkFile 的内容
    /// </summary>
    public class LinkFileInfo
    {
        public LinkFileInfo()
        {
        }

        public LinkFileInfo(string targetPath, string arguments, string description, string iconLocation)
        {
            TargetPath = targetPath;
            Arguments = arguments;
            Description = description;
            IconLocation = iconLocation;
        }

        public string Arguments { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// 0 means no hotkey.
        /// </summary>
        public short Hotkey { get; set; }

        public string IconLocation { get; set; }
        public int IconLocationID { get; set; }
        public string TargetPath { get; set; }

        /// <summary>
        /// The show command; -1 leaves it as it is.
        /// </summary>
        public int WindowStyle { get; set; } = -1;

        public string WorkingDirectory { get; set; }
    }
}
