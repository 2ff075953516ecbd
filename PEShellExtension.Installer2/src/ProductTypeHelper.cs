/*
 * Maps a brand and major version, or a product name, to ProductType values and sorts lists of them
 * by major version. The product lists are fixed arrays, newest first, and the lookup returns the
 * first entry whose major version matches, so list order decides the result. The major version
 * comes from integer division of the enum value by 10000. The sort helpers either copy and sort,
 * or sort in place.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 产品类型帮助器。
/// </summary>
internal static class ProductTypeHelper
{
    /// <summary>
    /// Each VersionMajorN here equals PDFelementN. Order matters because the lookup takes the first
    /// match: for major 7, VersionMajor7 is found before PDFelement7Business.
    /// </summary>
    public static IList<ProductType> GetAllPDFelement()
    {
        return new ProductType[]
        {
            ProductType.VersionMajor13,
            ProductType.VersionMajor12,
            ProductType.VersionMajor11,
            ProductType.VersionMajor10,
            ProductType.VersionMajor9,
            ProductType.VersionMajor8,
            ProductType.VersionMajor7,
            ProductType.PDFelement7Business,
            ProductType.PDFelement6Pro,
            ProductType.VersionMajor6,
        };
    }
    /// <summary>
    /// This list also includes the two version-6 entries, PDFelement6Pro and VersionMajor6.
    /// </summary>
    public static IList<ProductType> GetAllSolmeVelPDF()
    {
        return new ProductType[]
        {
            ProductType.SolmeVelPDF13,
            ProductType.SolmeVelPDF12,
            ProductType.SolmeVelPDF11,
            ProductType.SolmeVelPDF10,
            ProductType.SolmeVelPDF9,
            ProductType.SolmeVelPDF8,
            ProductType.SolmeVelPDF7,
            ProductType.SolmeVelPDF7Business,
            ProductType.PDFelement6Pro,
            ProductType.VersionMajor6,
        };
    }
    public static IList<ProductType> GetAllPDFReader()
    {
        return new ProductType[] {
            ProductType.VersionMajor1,
            ProductType.SelrazoPDFReader
        };
    }

    public static ProductType GetCurrentProductType()
    {
        // The brand and major version are read from AssemblyInfo and mapped by GetProductType.
        return GetProductType(AssemblyInfo.BrandType, AssemblyInfo.MajorVersion);
    }
    public static ProductType GetProductType(BrandType brandType, int majorVersion)
    {
        switch (brandType)
        {
            case BrandType.PDFelement:
                return GetProductTypeForPDFelement(majorVersion);
            case BrandType.SolmeVelPDF:
                return GetProductTypeForSolmeVelPDF(majorVersion);
            case BrandType.PDFReader:
                // VersionMajor1 is the same value as ProductType.PDFReader.
                return ProductType.VersionMajor1;
            case BrandType.SelrazoPDFReader:
                return ProductType.SelrazoPDFReader;
            case BrandType.DrariLixALPDF:
                return ProductType.DrariLixALPDF;
            default:
                return ProductType.Unknown;
        }
    }
    private static ProductType GetProductTypeForPDFelement(int majorVersion)
    {
        // Majors below 8 give Unknown even though the list holds entries for 6 and 7.
        if (majorVersion < 8)
        {
            return ProductType.Unknown;
        }
        // For example, major 12 yields VersionMajor12 (PDFelement12), while major 14 has no entry
        // and yields Unknown.
        return GetProductTypeByMajorVersion(GetAllPDFelement(), majorVersion);
    }
    private static ProductType GetProductTypeForSolmeVelPDF(int majorVersion)
    {
        if (majorVersion < 8)
        {
            return ProductType.Unknown;
        }
        return GetProductTypeByMajorVersion(GetAllSolmeVelPDF(), majorVersion);
    }

    public static IList<ProductType> GetAllProductTypeByProductName(string productName, bool productAnotherName)
    {
        // 最多是两个品牌的产品数量之和，20 的初始长度足够。
        var list = new List<ProductType>(20);
        if (!string.IsNullOrEmpty(productName))
        {
            // 去掉尾部的数字和空格。
            char[] trims = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
            // Digits are trimmed before spaces, so "PDFelement 13" becomes "PDFelement".
            // "PDFelement 13 " ends in a space, keeps its digits, and matches nothing.
            productName = productName.TrimEnd(trims);
            productName = productName.TrimEnd(new char[] { ' ' });

            var comparer = StringComparer.OrdinalIgnoreCase;
            // Names compare without regard to case. Any other name, or a null or empty one,
            // returns an empty list.
            if (comparer.Equals(productName, "PDFelement"))
            {
                list.AddRange(GetAllPDFelement());
                // With the other-name flag set, both brand lists are concatenated, which can
                // repeat values such as VersionMajor6.
                if (productAnotherName)
                {
                    list.AddRange(GetAllSolmeVelPDF());
                }
            }
            else if (comparer.Equals(productName, "PDFExpert"))
            {
                list.AddRange(GetAllSolmeVelPDF());
                if (productAnotherName)
                {
                    list.AddRange(GetAllPDFelement());
                }
            }
            else if (comparer.Equals(productName, "PDFReader") || comparer.Equals(productName, "PDFelement Reader"))
            {
                list.AddRange(GetAllPDFReader());
            }
        }
        return list;
    }

    // 获取具有指定的主要版本的产品类型。
    private static ProductType GetProductTypeByMajorVersion(IList<ProductType> allProductTypes, int majorVersion)
    {
        // Unknown is returned when no list entry has the requested major version.
        ProductType productType = ProductType.Unknown;
        foreach (ProductType item in allProductTypes)
        {
            if (GetMajorVersion(item) == majorVersion)
            {
                productType = item;
                break;
            }
        }
        return productType;
    }
    // 获取主要版本号。
    public static int GetMajorVersion(ProductType productType)
    {
        // Integer division by 10000. For example, SolmeVelPDF12 = 120001 gives 12, and Unknown
        // gives 0.
        return (int)productType / (int)ProductType.VersionMajor1;
    }

    // 将使用主要版本排序的产品列表返回作为一个新列表。
    public static IList<ProductType> GetSortByMajorVersion(IList<ProductType> productTypes)
    {
        if (productTypes == null)
        {
            // A null input gives a null result. Otherwise the copy is sorted and the caller's list
            // is left untouched.
            return null;
        }
        var result = new List<ProductType>(productTypes);
        SortByMajorVersion(result);
        return result;
    }
    // 将使用主要版本倒排序的产品列表返回作为一个新列表。
    public static IList<ProductType> GetSortReverseByMajorVersion(IList<ProductType> productTypes)
    {
        if (productTypes == null)
        {
            return null;
        }
        var result = new List<ProductType>(productTypes);
        SortReverseByMajorVersion(result);
        return result;
    }
    // 使用主要版本排序产品列表。
    public static void SortByMajorVersion(List<ProductType> productTypes)
    {
        if (productTypes == null || productTypes.Count <= 1)
        {
            return;
        }

        // List.Sort is not stable, so entries sharing a major version, such as PDFelement12 and
        // SolmeVelPDF12, can come out in either order.
        productTypes.Sort((x, y) =>
        {
            return GetMajorVersion(x).CompareTo(GetMajorVersion(y));
        });
    }
    // 使用主要版本倒排序产品列表。
    public static void SortReverseByMajorVersion(List<ProductType> productTypes)
    {
        if (productTypes == null || productTypes.Count <= 1)
        {
            return;
        }
        productTypes.Sort((x, y) =>
        {
            // Negating the ascending comparison sorts newest first, for example 13 before 12.
            return -GetMajorVersion(x).CompareTo(GetMajorVersion(y));
        });
    }
}
