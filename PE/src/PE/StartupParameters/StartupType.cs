using System;

namespace PE.StartupParameters
{
    /// <summary>
    /// Startup flag type.
    /// </summary>
    enum StartupType
    {
        Unknown = -1, // Unknown
        /// <summary>
        /// Home is 0, so a default StartupType means Home, not Unknown. Unknown must be set
        /// explicitly as -1.
        /// </summary>
        Home = 0, // Home
        Create = 1, // Create
        Combine = 2, // Combine
        Convert = 3, // Convert
        DataExtract = 4, // DataExtract
        Watermark = 5, // Watermark
        Background = 6, // Background
        HeaderFooter = 7, // HeaderFooter
        BatesNumber = 8, // BatesNumber
        Optimize = 9, // Optimize
        Ocr = 10, // Ocr
        Security = 11, // Security
        BatchPrint = 12, // BatchPrint
        DeleteBlankPages = 13, // DeleteBlankPages
        Translate = 14, // Translate
        Sign = 15, // Sign
        Split = 16, // Split
        Crop = 17, // Crop
        Rename = 18, // Rename
        Modal = 19, // Modal
    }
}
