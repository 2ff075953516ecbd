/*
 * Maps a brand and a major version to a ProductType value and groups ProductType values into
 * per-brand lists. The major version is derived by integer division of the enum's numeric value by
 * that of VersionMajor1. Lookups for the two versioned brands scan their list for the first entry
 * whose derived major version matches. The list builders return newest entries first, and the sort
 * helpers reorder either a copy or the given list by derived major version.
 */
using System.Collections.Generic;

static class ProductTypeHelper
{
	/// <summary>
	/// 获取全部PDFelement产品类型
	/// </summary>
	/// <returns></returns>
	public static IList<ProductType> GetAllPDFelement()
	{
		// The list runs newest first. GetProductTypeByMajorVersion returns the first entry with a
		// matching derived major version, so an earlier entry wins when two entries share one.
		return new ProductType[]
			{
				ProductType.VersionMajor12, // PDFelement 12
				ProductType.VersionMajor11, // PDFelement 11
				ProductType.VersionMajor10, // PDFelement 10
				ProductType.VersionMajor9, // PDFelement 9
				ProductType.VersionMajor8, // PDFelement 8
				ProductType.VersionMajor7, // PDFelement 7
				ProductType.PDFelement7Business, // PDFelement Business
				ProductType.PDFelement6Pro, // PDFelement 6 Pro
				ProductType.VersionMajor6, // PDFelement 6
			};
	}
	/// <summary>
	/// 获取全部SolmeVelPDF产品类型
	/// </summary>
	/// <returns></returns>
	public static IList<ProductType> GetAllSolmeVelPDF()
	{
		// This list ends with the same two version-6 entries as GetAllPDFelement, so asking for
		// both brands returns those two entries twice.
		return new ProductType[]
			{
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
	/// <summary>
	/// 获取全部PDFReader产品类型
	/// </summary>
	/// <returns></returns>
	public static IList<ProductType> GetAllPDFReader()
	{
		return new ProductType[]
			{
				ProductType.VersionMajor1, // PDFelement Reader
				ProductType.SelrazoPDFReader,
			};
	}

	public static ProductType GetCurrentProductType()
	{
		return GetProductType(AssemblyInfo.BrandType, AssemblyInfo.MajorVersion);
	}
	public static ProductType GetProductType(BrandType brandType, int majorVersion)
	{
		ProductType result;

		// The two reader brands and the last named brand each map to one fixed type and ignore
		// majorVersion; any other brand gives Unknown.
		switch (brandType)
		{
			case BrandType.PDFelement:
				result = GetProductTypeForPDFelement(majorVersion);
				break;
			case BrandType.SolmeVelPDF:
				result = GetProductTypeForSolmeVelPDF(majorVersion);
				break;
			case BrandType.PDFReader:
				result = ProductType.VersionMajor1;
				break;
			case BrandType.SelrazoPDFReader:
				result = ProductType.SelrazoPDFReader;
				break;
			case BrandType.DrariLixALPDF:
				result = ProductType.DrariLixALPDF;
				break;
			default:
				result = ProductType.Unknown;
				break;
		}

		return result;
	}

	/// <summary>
	/// 根据主版本号获取 PDFelement 产品类型（比如：8 对应 PDFelement 8）
	/// </summary>
	/// <param name="majorVersion"></param>
	/// <returns></returns>
	static ProductType GetProductTypeForPDFelement(int majorVersion)
	{
		// Versions below 8 give Unknown, even though the list also holds older entries.
		if (majorVersion < 8)
			return ProductType.Unknown;

		return GetProductTypeByMajorVersion(GetAllPDFelement(), majorVersion);
	}
	/// <summary>
	/// 根据主版本号获取 SolmeVelPDF 产品类型（比如：8 对应 SolmeVelPDF8）
	/// </summary>
	/// <param name="majorVersion"></param>
	/// <returns></returns>
	static ProductType GetProductTypeForSolmeVelPDF(int majorVersion)
	{
		if (majorVersion < 8)
			return ProductType.Unknown;

		return GetProductTypeByMajorVersion(GetAllSolmeVelPDF(), majorVersion);
	}

	/// <summary>
	/// 获取全部相关的产品类型（PDFelement 或 SolmeVelPDF 或 全部）
	/// </summary>
	/// <param name="productName">产品名称</param>
	/// <param name="productAnotherName">是否支持另一个品牌</param>
	/// <returns></returns>
	public static IList<ProductType> GetAllProductTypeByProductName(string productName, bool productAnotherName)
	{
		List<ProductType> list = new List<ProductType>(20);

		if (!string.IsNullOrEmpty(productName))
		{
			char[] trimNumbers = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

			// Trailing digits are removed first, then trailing spaces, so a name followed by a
			// space and 12 is compared without them. Only the end of the name is trimmed.
			productName = productName.TrimEnd(trimNumbers);
			productName = productName.TrimEnd(' ');

			System.StringComparer comparer = System.StringComparer.OrdinalIgnoreCase;

			// Names that match none of the cases, and null or empty names, give an empty list
			// rather than null.
			if (comparer.Equals(productName, "PDFelement"))
			{
				list.AddRange(GetAllPDFelement());

				if (productAnotherName)
					list.AddRange(GetAllSolmeVelPDF());
			}
			else if (comparer.Equals(productName, "PDFExpert"))
			{
				// For this name the other brand's list comes first, and the first brand's list
				// follows only when productAnotherName is true.
				list.AddRange(GetAllSolmeVelPDF());

				if (productAnotherName)
				{
					list.AddRange(GetAllPDFelement());
				}
			}
			else if (comparer.Equals(productName, "PDFReader") || comparer.Equals(productName, "PDFelement Reader"))
			{
				// Both reader names select the same list, and productAnotherName has no effect.
				list.AddRange(GetAllPDFReader());
			}
		}

		return list;
	}

	static ProductType GetProductTypeByMajorVersion(IList<ProductType> allProductTypes, int majorVersion)
	{
		ProductType result = ProductType.Unknown;

		foreach (ProductType pt in allProductTypes)
		{
			if (GetMajorVersion(pt) == majorVersion)
			{
				result = pt;
				break;
			}
		}

		return result;
	}

	public static int GetMajorVersion(ProductType productType)
	{
		// Integer division truncates: with V as the numeric value of VersionMajor1, every value
		// from 12×V up to 13×V−1 gives 12, and VersionMajor1 itself gives 1.
		return (int)productType / (int)ProductType.VersionMajor1;
	}
	/// <summary>
	/// A null list comes back as null; otherwise a sorted copy is returned and the input is left as
	/// it was.
	/// </summary>
	public static IList<ProductType> GetSortByMajorVersion(IList<ProductType> productTypes)
	{
		if (productTypes == null)
			return productTypes;

		List<ProductType> sorts = new List<ProductType>(productTypes);
		SortByMajorVersion(sorts);

		return sorts;
	}
	public static IList<ProductType> GetSortReverseByMajorVersion(IList<ProductType> productTypes)
	{
		if (productTypes == null)
			return productTypes;

		List<ProductType> sorts = new List<ProductType>(productTypes);
		SortReverseByMajorVersion(sorts);

		return sorts;
	}
	public static void SortByMajorVersion(List<ProductType> productTypes)
	{
		if (productTypes == null || productTypes.Count <= 1)
			return;

		// List.Sort is not stable, so types that share a major version may change their relative
		// order.
		productTypes.Sort((x, y) => GetMajorVersion(x).CompareTo(GetMajorVersion(y)));
	}
	public static void SortReverseByMajorVersion(List<ProductType> productTypes)
	{
		if (productTypes == null || productTypes.Count <= 1)
			return;

		// Negating the comparison gives descending order, with the highest major version first.
		productTypes.Sort((x, y) => -GetMajorVersion(x).CompareTo(GetMajorVersion(y)));
	}
}
