/*
 * Provides the shared attribute mapping for parsers that turn P8 XML elements into P8ObjectBase
 * objects. ParseBasicProperties copies the identifying numbers, designations, texts, id, build,
 * harness name, deletion flag and page type. It then builds the article list from attributes
 * numbered 1 to 50, whose names are the property name plus "_index". An article slot counts only
 * when its part number attribute is non-empty, so numbering may have gaps.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.ProjectImport;
using QUADATO.Harness.PlatformCore.ProjectProperties;

namespace QUADATO.Harness.PlatformCore.ImportParser
{
	public abstract class P8ObjectsParser
	{
		private const int MaxNumberOfArticles = 50;

		protected void ParseBasicProperties(XElement e, P8ObjectBase platformObject)
		{
			// A missing or non-numeric category, group or id becomes -1, the same value
			// FunctionDefinition treats as an absent group or id.
			platformObject.FunctionCategory = P8ImportParser.GetIntAttributeValue(e, P8PropertyIds.FunctionCategory.Name);
			platformObject.FunctionGroup = P8ImportParser.GetIntAttributeValue(e, P8PropertyIds.FunctionGroup.Name);
			platformObject.FunctionId = P8ImportParser.GetIntAttributeValue(e, P8PropertyIds.FunctionId.Name);

			platformObject.FullName = P8ImportParser.GetAttributeValue(e, P8PropertyIds.FullName.Name);

			platformObject.IdentifyingDt = P8ImportParser.GetAttributeValue(e, P8PropertyIds.IdentifyingDT.Name);
			platformObject.FullDt = P8ImportParser.GetAttributeValue(e, P8PropertyIds.FullDT.Name);
			platformObject.IdentifyingDtWithoutProjStruc = P8ImportParser.GetAttributeValue(e, P8PropertyIds.IdentifyingDTWithoutProjStruc.Name);
			platformObject.DisplayedDt = P8ImportParser.GetAttributeValue(e, P8PropertyIds.DisplayedDT.Name);

			platformObject.FunctionText = P8ImportParser.GetMultiLangAttributeValue(e, P8PropertyIds.FunctionText.Name);

			platformObject.FullObjectId = new FullObjectId(P8ImportParser.GetAttributeValue(e, P8PropertyIds.P8Id.Name));
			platformObject.BuildNumber = P8ImportParser.GetAttributeValue(e, P8PropertyIds.Build.Name);

			platformObject.HarnessName = P8ImportParser.GetAttributeValue(e, P8PropertyIds.HarnessName.Name);

			platformObject.MarkedForDeletion = P8ImportParser.GetBoolAttributeValue(e, P8PropertyIds.MarkedForDeletion.Name);

			// A missing or non-numeric type falls back to 0 before the cast.
			platformObject.PageType = (PageType)P8ImportParser.GetIntAttributeValue(e, P8PropertyIds.RepresentationType.Name, 0);

			var articles = new ArticleList();

			// Each article reads its fields from attributes with the same index suffix. A record
			// type or part allocation that is not a defined enum value is stored as -1; e.g. a
			// RecordType attribute holding an undefined number gives PartType -1. Quantity falls
			// back to -1 when missing.
			articles.AddRange(GetValidArticleIndexes(e).Select(validArticleIndex => new Article
			{
				PartNumber = P8ImportParser.GetAttributeValue(e, GetArticlePropertyName(P8PropertyIds.PartNumber, validArticleIndex)),
				PartVariant = P8ImportParser.GetAttributeValue(e, GetArticlePropertyName(P8PropertyIds.PartVariant, validArticleIndex)),
				Quantity = P8ImportParser.GetIntAttributeValue(e, GetArticlePropertyName(P8PropertyIds.NumberOfUnitsOrQuantity, validArticleIndex)),
				PartType =
					(Enums.PlatformPartType)
						(System.Enum.IsDefined(typeof(Enums.PlatformPartType), P8ImportParser.GetIntAttributeValue(e, GetArticlePropertyName(P8PropertyIds.RecordType, validArticleIndex))) ? P8ImportParser.GetIntAttributeValue(e, GetArticlePropertyName(P8PropertyIds.RecordType, validArticleIndex)) : -1),
				PartNumberType =
					(PartAllocation)
						(System.Enum.IsDefined(typeof(PartAllocation), P8ImportParser.GetIntAttributeValue(e, GetArticlePropertyName(P8PropertyIds.PartAllocation, validArticleIndex))) ? P8ImportParser.GetIntAttributeValue(e, GetArticlePropertyName(P8PropertyIds.PartAllocation, validArticleIndex)) : -1),
				HarnessGuid = P8ImportParser.GetAttributeValue(e, GetArticlePropertyName(P8PropertyIds.HpDGuid, validArticleIndex)),
				Index = validArticleIndex,
				SubsetLength =
					ImportSupport.ParseLength(P8ImportParser.GetAttributeValue(e, GetArticlePropertyName(P8PropertyIds.SubsetOrLength, validArticleIndex)))
			}));

			platformObject.Articles = articles;
		}

		/// <summary>
		/// Checks part number attributes 1 to 50 and keeps each index with a non-empty value. For
		/// example, if only entries 1 and 3 are filled, the result is [1, 3], and anything past 50
		/// is never read.
		/// </summary>
		private List<int> GetValidArticleIndexes(XElement e)
		{
			List<int> validArticleIndexes = new List<int>();
			
			for (var index = 1; index <= MaxNumberOfArticles; index++)
			{
				if (!P8ImportParser.GetAttributeValue(e, GetArticlePropertyName(P8PropertyIds.PartNumber, index)).IsNullOrEmpty()) validArticleIndexes.Add(index);
			}

			return validArticleIndexes;
		}

		/// <summary>
		/// Appends an underscore and the index to the property name; e.g. property "X" and index 2
		/// give "X_2".
		/// </summary>
		private string GetArticlePropertyName(P8ProjectProperty property, int index)
		{
            return "{0}_{1}".FormatMe(property.Name, index);
		}
	}
}
