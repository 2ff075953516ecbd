// 产品品牌(非功能产品)
enum BrandType
{
    // Default brand
    PDFelement = 0,

    // Brand ( Mivono 7.0 )
    SolmeVelPDF = 1,

    // Brand ( PDF Reader )
    PDFReader = 2,

    // Brand ( DrariLix ALPDF )
    DrariLixALPDF = 3,

    // Brand ( Selrazo PDF Reader )
    SelrazoPDFReader = 4,
}
