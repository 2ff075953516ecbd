using System;
using System.Reflection;

// https://zh.wikipedia.org/wiki/Windows%E7%89%88%E6%9C%AC%E5%8E%86%E5%8F%B2
// https://zh.wikipedia.org/wiki/Mac_OS_X%E7%89%88%E6%9C%AC%E5%8E%86%E5%8F%B2
// https://en.wikipedia.org/wiki/History_of_iOS
// https://zh.wikipedia.org/wiki/Android%E7%89%88%E6%9C%AC%E5%8E%86%E5%8F%B2
// Ubuntu: http://distrowatch.com/table.php?distribution=ubuntu
namespace PE.Common
{
    /// <summary>
    /// Friendly OS version.
    /// </summary>
    [Obfuscation]
    public enum FriendlyOSVersion
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Unix
        /// </summary>
        Unix = 1,

        /// <summary>
        /// Mac OSX
        /// </summary>
        MaxOSX = 2,

        /// <summary>
        /// Linux
        /// </summary>
        Linux = 3,

        /// <summary>
        /// FreeBSD
        /// </summary>
        FreeBSD = 4,

        /// <summary>
        /// Android
        /// </summary>
        Android = 5,

        /// <summary>
        /// Windows 95 [ Version 4.00 (Build 950) ]
        /// </summary>
        Win95 = 6,

        /// <summary>
        /// Windows 98 [ Version 4.10 (Build 1998) ]
        /// </summary>
        Win98 = 7,

        /// <summary>
        /// Windows Me [ Version 4.90 (Build 3000) ]
        /// </summary>
        WinME = 8,

        /// <summary>
        /// Windows NT 3.51 [ Version 3.51 (Build 1000) ]
        /// </summary>    
        NT351 = 9,

        /// <summary>
        /// Windows NT 4.0 [ Version 4.00 (Build 1381) ]
        /// </summary>
        NT40 = 10,

        /// <summary>
        /// Windows 2000 [ Version 5.00 (Build 2195) ]
        /// </summary>
        Win2K = 11,

        /// <summary>
        /// Windows XP [ Version 5.10 (Build 2600) ]
        /// </summary>
        XP = 12,

        /// <summary>
        /// Windows Server 2003 [ Version 5.20 (Build 3790) ]
        /// </summary>
        WinServer2003 = 13,

        /// <summary>
        /// Windows Vista [ Version 6.0 (Build 600+) ]
        /// </summary>
        Vista = 14,

        /// <summary>
        /// Windows Server 2008 [ Version 6.0 (Build 600+) ]
        /// </summary>
        WinServer2008 = 15,

        /// <summary>
        /// Windows 7 [ Version 6.01 (Build 6xxx+) ]
        /// </summary>
        Win7 = 16,

        /// <summary>
        /// Windows 7 SP1 [ Version 6.01 (Build 6xxx+) ]
        /// </summary>
        Win7SP1 = 17,

        /// <summary>
        /// Windows Server 2008 R2 [ Version 6.01 (Build 6xxx+) ]
        /// </summary>
        WinServer2008R2 = 18,

        /// <summary>
        /// Windows Server 2011 [ Version 6.01 (Build 6xxx+) ]
        /// </summary>
        WinServer2011 = 19,

        /// <summary>
        /// Windows 8 [ Version 6.2 (Build 9200) ]
        /// </summary>
        Win8 = 20,

        /// <summary>
        /// Windows Server 2012 [ Version 6.2 (Build 9200) ]
        /// </summary>
        WinServer2012 = 21,

        /// <summary>
        /// Windows 8.1 [ Version 6.3 (Build 9600) ]
        /// </summary>
        Win81 = 22,

        /// <summary>
        /// Windows Server 2012 R2 [ Version 6.3 (Build 9600) ]
        /// </summary>
        WinServer2012R2 = 23,

        /// <summary>
        /// Windows 10 [ Version 10.0 (Build 9600+) ]
        /// </summary>
        Win10 = 24,

        /// <summary>
        /// Windows Server 2016 [ Version 10.0 (Build 9600+) ]
        /// </summary>
        WinServer2016 = 25,

        /// <summary>
        /// Windows Server 2019 [ Version 10.0 (Build 9600+) ]
        /// </summary>
        WinServer2019 = 26,

        /// <summary>
        /// Windows Server 2022 [ Version 10.0 (Build 9600+) ]
        /// </summary>
        WinServer2022 = 27,

        /// <summary>
        /// Windows 11 [ Version 10.0 (Build 9600+) ]
        /// </summary>
        Win11 = 28,

        /// <summary>
        /// Windows (Newer than 10 or Server 2012 R2)
        /// </summary>
        WinNewer = 29,
    }
}
