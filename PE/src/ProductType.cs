using System;

// The product type.
enum ProductType
{
    // Unknown
    Unknown = 0,

    // Version 1.x
    VersionMajor1 = 10000,

    // PDF Reader
    PDFReader = VersionMajor1 + 0,

    // DrariLix ALPDF
    DrariLixALPDF = VersionMajor1 + 1,

    // Selrazo PDF Reader
    SelrazoPDFReader = VersionMajor1 + 2,

    // Version 6.0
    VersionMajor6 = 60000,

    // PDFelement 6.0 Standard
    PDFelement6Std = VersionMajor6 + 0,

    // PDFelement 6.0 Pro
    PDFelement6Pro = VersionMajor6 + 1,

    // Version 7.0
    VersionMajor7 = 70000,

    // PDFelement 7.0
    PDFelement7 = VersionMajor7 + 0,

    // PDFelement 7.0 Business
    PDFelement7Business = VersionMajor7 + 1,

    // SolmeVelPDF 7.0
    SolmeVelPDF7 = VersionMajor7 + 2,

    // SolmeVelPDF 7.0 Business
    SolmeVelPDF7Business = VersionMajor7 + 3,

    // DormeTiaPDF 7.0
    DormeTiaPDF7 = VersionMajor7 + 4,

    // DormeTiaPDF 7.0 Business
    DormeTiaPDF7Business = VersionMajor7 + 5,

    // Version 8.0
    VersionMajor8 = 80000,

    // PDFelement 8.0
    PDFelement8 = VersionMajor8 + 0,

    // SolmeVelPDF 8.0
    SolmeVelPDF8 = VersionMajor8 + 1,

    // Version 9.0
    VersionMajor9 = 90000,

    // PDFelement 9.0
    PDFelement9 = VersionMajor9 + 0,

    // SolmeVelPDF 9.0
    SolmeVelPDF9 = VersionMajor9 + 1,

    // Version 10.0
    VersionMajor10 = 100000,

    // PDFelement 10.0
    PDFelement10 = VersionMajor10 + 0,

    //SolmeVelPDF 10.0
    SolmeVelPDF10 = VersionMajor10 + 1,

    // Version 11.0
    VersionMajor11 = 110000,

    // PDFelement 11.0
    PDFelement11 = VersionMajor11 + 0,

    //SolmeVelPDF 11.0
    SolmeVelPDF11 = VersionMajor11 + 1,

    // Version 12.0
    VersionMajor12 = 120000,

    // PDFelement 12.0
    PDFelement12 = VersionMajor12 + 0,

    //SolmeVelPDF 12.0
    SolmeVelPDF12 = VersionMajor12 + 1,
}
