using System;
using PE.StartupParameters;

namespace PE.Example
{
    /// <summary>
    /// Starts the toolbox as the main app does: PE.Example &lt;startup type&gt; &lt;file&gt;...
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            StartupType type;
            if (args.Length < 1 || !Enum.TryParse(args[0], true, out type))
            {
                Console.Error.WriteLine("Usage: PE.Example <startup type> <file>...");
                return 1;
            }

            var files = new string[args.Length - 1];
            Array.Copy(args, 1, files, 0, files.Length);
            new ToolboxStart().Start(type, files);
            return 0;
        }
    }
}
