/// <summary>
/// 品牌类型。
/// </summary>
internal enum BrandType : int
{
    /// <summary>
    /// PDFelement。
    /// </summary>
    PDFelement = 0,

    /// <summary>
    /// 中文品牌 PDF。
    /// </summary>
    SolmeVelPDF = 1,

    /// <summary>
    /// PDF阅读器 免费版。
    /// </summary>
    PDFReader = 2,

    /// <summary>
    /// 合作方 PDF 阅读器。
    /// </summary>
    DrariLixALPDF = 3,

    /// <summary>
    /// 定制 PDF 阅读器。
    /// </summary>
    SelrazoPDFReader = 4
}
