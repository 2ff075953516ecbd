/*
 * Maps brands and major versions to ProductType values, and lists and sorts them by major version.
 * The major version comes from dividing the enum value by the value of VersionMajor1.
 * GetProductType switches on the brand. PDFelement and SolmeVelPDF search their newest-first lists
 * for the first entry with that major version, and versions below 8 give Unknown.
 * GetAllProductTypeByProductName picks lists by a product name with its version digits removed.
 */
using System;
using System.Collections.Generic;

static class ProductTypeHelper
{
	/// <summary>
	/// Listed newest first. GetProductTypeByMajorVersion returns the first match, so when two
	/// entries share a major version the one listed earlier wins.
	/// </summary>
	public static IList<ProductType> GetAllPDFelement()
	{
		return new[]
			       {
				       ProductType.VersionMajor12,
				       ProductType.VersionMajor11,
				       ProductType.VersionMajor10,
				       ProductType.VersionMajor9,
				       ProductType.VersionMajor8,
				       ProductType.VersionMajor7,
				       ProductType.PDFelement7Business,
				       ProductType.PDFelement6Pro,
				       ProductType.VersionMajor6
			       };
	}

	public static IList<ProductType> GetAllSolmeVelPDF()
	{
		return new[]
			       {
				       ProductType.SolmeVelPDF12,
				       ProductType.SolmeVelPDF11,
				       ProductType.SolmeVelPDF10,
				       ProductType.SolmeVelPDF9,
				       ProductType.SolmeVelPDF8,
				       ProductType.SolmeVelPDF7,
				       ProductType.SolmeVelPDF7Business,
					   ProductType.PDFelement6Pro,
				       ProductType.VersionMajor6
			       };
	}
	
	public static IList<ProductType> GetAllPDFReader()
	{
		return new[]
			       {
				       ProductType.VersionMajor1,
				       ProductType.SelrazoPDFReader
			       };
	}

	public static ProductType GetCurrentProductType()
	{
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
		// Versions below 8 are never searched, so the older entries are reachable only through the
		// list methods.
		if (majorVersion < 8)
		{
			return ProductType.Unknown;
		}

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

	/// <summary>
	/// Trailing digits, then spaces, are removed, so "PDFelement 11" is compared as "PDFelement".
	/// When productAnotherName is set, both lists are added, and PDFelement6Pro and VersionMajor6
	/// then appear twice. Null, empty or unmatched names give an empty list.
	/// </summary>
	public static IList<ProductType> GetAllProductTypeByProductName(string productName, bool productAnotherName)
	{
		List<ProductType> allProductTypes = new List<ProductType>(20);

		if ( ! string.IsNullOrEmpty(productName))
		{
			char[] numberCharacters = {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9'};

			productName = productName.TrimEnd(numberCharacters);
			productName = productName.TrimEnd(' ');

			var stringComparer = StringComparer.OrdinalIgnoreCase;
			if (stringComparer.Equals(productName, "PDFelement"))
			{
				allProductTypes.AddRange(GetAllPDFelement());

				if (productAnotherName)
				{
					allProductTypes.AddRange(GetAllSolmeVelPDF());
				}
			}
			else if (stringComparer.Equals(productName, "PDFExpert"))
			{
				allProductTypes.AddRange(GetAllSolmeVelPDF());

				if (productAnotherName)
				{
					allProductTypes.AddRange(GetAllPDFelement());
				}
			}
			else if (stringComparer.Equals(productName, "PDFReader") || stringComparer.Equals(productName, "PDFelement Reader"))
			{
				allProductTypes.AddRange(GetAllPDFReader());
			}
		}

		return allProductTypes;
	}

	/// <summary>
	/// Unknown when no entry has the requested major version.
	/// </summary>
	private static ProductType GetProductTypeByMajorVersion(IList<ProductType> allProductTypes, int majorVersion)
	{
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

	/// <summary>
	/// Integer division, so any value between two multiples of VersionMajor1 rounds down to the
	/// lower major version.
	/// </summary>
	public static int GetMajorVersion(ProductType productType)
	{
		return (int)productType / (int)ProductType.VersionMajor1;
	}

	public static IList<ProductType> GetSortByMajorVersion(IList<ProductType> productTypes)
	{
		if (productTypes == null)
		{
			return productTypes;
		}

		// Works on a copy so the caller's list keeps its order; null is passed straight back.
		var newProductTypes = new List<ProductType>(productTypes);
		SortByMajorVersion(newProductTypes);

		return newProductTypes;
	}

	public static IList<ProductType> GetSortReverseByMajorVersion(IList<ProductType> productTypes)
	{
		if (productTypes == null)
		{
			return productTypes;
		}

		var newProductTypes = new List<ProductType>(productTypes);
		SortReverseByMajorVersion(newProductTypes);

		return newProductTypes;
	}

	public static void SortByMajorVersion(List<ProductType> productTypes)
	{
		if (productTypes == null || (productTypes.Count <= 1))
		{
			return;
		}
		
		// List.Sort is not stable, so entries with the same major version may come out in any
		// order.
		productTypes.Sort
			((x, y) =>
				{
					int xMajor = GetMajorVersion(x);
					int yMajor = GetMajorVersion(y);

					return xMajor.CompareTo(yMajor);
				});
	}

	public static void SortReverseByMajorVersion(List<ProductType> productTypes)
	{
		if (productTypes == null || (productTypes.Count <= 1))
		{
			return;
		}
		
		productTypes.Sort
			((x, y) =>
				{
					int xMajor = GetMajorVersion(x);
					int yMajor = GetMajorVersion(y);

					// The comparison is negated for descending order. Int32.CompareTo returns -1,
					// 0 or 1 here, so negating it cannot overflow.
					return - xMajor.CompareTo(yMajor);
				});
	}
}
