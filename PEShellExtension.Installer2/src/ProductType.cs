/// <summary>
/// 产品类型。
/// </summary>
internal enum ProductType : int
{
    // Unknown Type
    Unknown = 0,

    // V1
    VersionMajor1 = 10000,
    /// <summary>
    /// Each value is a major version times 10000 plus an index within that major version. PDFReader
    /// equals VersionMajor1 (10000), and ProductTypeHelper.GetMajorVersion divides by 10000 to get
    /// 1 back.
    /// </summary>
    PDFReader = VersionMajor1 + 0,
    DrariLixALPDF = VersionMajor1 + 1,
    SelrazoPDFReader = VersionMajor1 + 2,

    // V6
    VersionMajor6 = 60000,
    /// <summary>
    /// PDFelement6Std and VersionMajor6 are the same value, 60000, and the same holds for each
    /// PDFelementN and VersionMajorN from 7 to 13. Converting such a value to a string may
    /// therefore show either name.
    /// </summary>
    PDFelement6Std = VersionMajor6 + 0,
    PDFelement6Pro = VersionMajor6 + 1,

    // V7
    VersionMajor7 = 70000,
    PDFelement7 = VersionMajor7 + 0,
    PDFelement7Business = VersionMajor7 + 1,
    SolmeVelPDF7 = VersionMajor7 + 2,
    SolmeVelPDF7Business = VersionMajor7 + 3,
    DormeTiaPDF7 = VersionMajor7 + 4,
    DormeTiaPDF7Business = VersionMajor7 + 5,

    // V8
    VersionMajor8 = 80000,
    PDFelement8 = VersionMajor8 + 0,
    SolmeVelPDF8 = VersionMajor8 + 1,

    // V9
    VersionMajor9 = 90000,
    PDFelement9 = VersionMajor9 + 0,
    SolmeVelPDF9 = VersionMajor9 + 1,

    // V10
    VersionMajor10 = 100000, // x.y.z: x->主要版本号，y->次要第一版本号，z->次要第二版本号
    PDFelement10 = VersionMajor10 + 0,
    SolmeVelPDF10 = VersionMajor10 + 1,

    // V11
    VersionMajor11 = 110000,
    PDFelement11 = VersionMajor11 + 0,
    SolmeVelPDF11 = VersionMajor11 + 1,

    // V12
    VersionMajor12 = 120000,
    PDFelement12 = VersionMajor12 + 0,
    SolmeVelPDF12 = VersionMajor12 + 1,
    // V13
    VersionMajor13 = 130000,
    /// <summary>
    /// The value 130000 makes GetMajorVersion return 13.
    /// </summary>
    PDFelement13 = VersionMajor13 + 0,
    SolmeVelPDF13 = VersionMajor13 + 1,
}
