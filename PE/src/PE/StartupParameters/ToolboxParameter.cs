/*
 * Gives the startup parameter token for each StartupType: two values for how the application
 * itself opens, modal and home, and eighteen toolbox features such as combine, convert and ocr.
 * The map is filled once by the static property initializer and is keyed by StartupType, so
 * finding the type for a token means searching the values. Every token is distinct, so such a
 * search finds at most one type.
 */
using System.Collections.Generic;

namespace PE.StartupParameters
{
    static class ToolboxParameter
    {
        // 应用启动参数
		private const string modal = "modal";
		private const string home = "home";
        // 工具箱启动参数
        private const string create = "create";
        private const string combine = "combine";
        private const string convert = "convert";
        private const string dataExtract = "dataExtract";
        private const string watermark = "watermark";
        private const string background="background";
        private const string headerFooter = "headerFooter";
        private const string batesNumber = "batesNumber";
        private const string optimize = "optimize";
        private const string ocr = "ocr";
        private const string security = "security";
        private const string batchPrint = "batchPrint";
        private const string deleteBlankPages = "deleteBlankPages";
        private const string translate = "translate";
        private const string sign = "sign";
        private const string split = "split";
        private const string crop = "crop";
        /// <summary>
        /// Adding a feature takes both a constant here and an entry in SupportStartup. A
        /// StartupType without an entry has no token, and indexing the map with it throws
        /// KeyNotFoundException.
        /// </summary>
        private const string rename = "rename";

        /// <summary>
        /// 启动参数映射关系
        /// </summary>
        public static Dictionary<StartupType, string> SupportStartup { get; } = new Dictionary<StartupType, string>()
        {
            // 应用启动参数
            {StartupType.Modal,modal },
            {StartupType.Home,home },
            // 工具箱启动参数
            {StartupType.Create, create },
            {StartupType.Combine, combine },
            {StartupType.Convert, convert },
            {StartupType.DataExtract, dataExtract },
            {StartupType.Watermark, watermark },
            {StartupType.Background, background },
            {StartupType.HeaderFooter, headerFooter },
            {StartupType.BatesNumber, batesNumber },
            {StartupType.Optimize, optimize },
            {StartupType.Ocr, ocr },
            {StartupType.Security, security },
            {StartupType.BatchPrint, batchPrint },
            {StartupType.DeleteBlankPages, deleteBlankPages },
            {StartupType.Translate, translate },
            {StartupType.Sign, sign },
            {StartupType.Split, split },
            {StartupType.Crop, crop },
            {StartupType.Rename, rename },
        };
    }
}
