/*
 * Holds the serialized identity shared by imported platform objects: object ID, the DT strings,
 * function category, group and ID, texts, articles, page type and names. From these it derives a
 * function definition, an import type, a main article and a grouping key. InitializeToEmpty puts
 * the object ID and function numbers into invalid values and most strings to empty, and Function
 * extends it after calling it. MainArticle is the only getter here that changes state, and the
 * part and GUID shortcuts go through it.
 */
using System;
using System.Linq;
using QUADATO.Harness.Common.Interfaces;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.Core.MultiLanguage;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.FunctionDefinitions;
using QUADATO.Harness.PlatformCore.Interfaces;
using QUADATO.Harness.PlatformCore.ProjectProperties;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
	public abstract class P8ObjectBase : P8Datum, IPlatformIdentifiable, IIndentifiableByHarnessProDGuid, IDebuggerDisplayable
	{
		[Serialized("idobj")]
		protected FullObjectId _p8Id;

		[Serialized("fulldt")]
		protected string _fullDt;

		/// <summary>
		/// The -1 defaults apply only until InitializeToEmpty replaces all three numbers with the
		/// values of StandardFunctionDefinitions.Invalid.
		/// </summary>
		[Serialized("funccat")] 
		protected int _functionCategory = -1;
		[Serialized("funcgrp")]
		protected int _functionGroup = -1;
		[Serialized("funcid")]
		protected int _functionId = -1;
		[Serialized("identdt")] 
		protected string _identifyingDt = String.Empty;
		[Serialized("identdtwps")] 
		protected string _identifyingDtWithoutProjStruc;
		[Serialized("dispdt")] 
		protected string _displayedDt;
		[Serialized("functionText")] 
		protected MultiLangString _functionText;
		[Serialized("harnname")] 
		protected string _harnessName = String.Empty;
		[Serialized("buildnr")] 
		protected string _buildNumber = String.Empty;
		[Serialized("articles")]
		protected ArticleList _articles;
		[Serialized("pgtype")]
		protected PageType _pageType;
		[Serialized("mrkDlt")]
		protected bool _markedForDeletion;
		[Serialized("fullname")]
		protected string _fullName;
		[Serialized("id")]
		protected string _uniqueIdentifier;
		
		/// <summary>
		/// Leaves _harnessName, _markedForDeletion and _fullName untouched. Function resets
		/// _fullName itself.
		/// </summary>
		public override void InitializeToEmpty()
		{
			base.InitializeToEmpty();
			_p8Id = new FullObjectId(FullObjectId.InvalidTypeId, FullObjectId.NewOrInvalidObjectId);
			var empty = StandardFunctionDefinitions.Invalid;
			FunctionCategory = empty.Category;
			FunctionGroup = empty.Group;
			FunctionId = empty.Id;
			IdentifyingDt = String.Empty;
			FullDt = String.Empty;
			IdentifyingDtWithoutProjStruc = String.Empty;
			DisplayedDt = String.Empty;
			FunctionText = MultiLangString.Empty;
			Articles = new ArticleList();
			BuildNumber = String.Empty;
			PageType = PageType.Undefined;
			UniqueIdentifier = String.Empty;
		}

		public FullObjectId FullObjectId
		{
			get { return _p8Id; }
			set { _p8Id = value; }
		}

		public FunctionDefinition FunctionDefinition
		{
			// The factory looks up the definition on each read from the three stored numbers, so
			// changing any of them changes the result.
			get { return FunctionDefinitionFactory.GetFunctionDefinition(_functionCategory, _functionGroup, _functionId); }
		}
		
		public int FunctionCategory
		{
			get { return _functionCategory; }
			set { _functionCategory = value; }
		}

		public int FunctionGroup
		{
			get { return _functionGroup; }
			set { _functionGroup = value; }
		}

		public int FunctionId
		{
			get { return _functionId; }
			set { _functionId = value; }
		}

		public string IdentifyingDt
		{
			get { return _identifyingDt; }
			set { _identifyingDt = value; }
		}

		public string FullDt
		{
			get { return _fullDt; }
			set { _fullDt = value; }
		}

		public string IdentifyingDtWithoutProjStruc
		{
			get { return _identifyingDtWithoutProjStruc; }
			set { _identifyingDtWithoutProjStruc = value; }
		}

		public string DisplayedDt
		{
			get { return _displayedDt; }
			set { _displayedDt = value; }
		}

		public MultiLangString FunctionText
		{
			get { return _functionText; }
			set { _functionText = value; }
		}

		public ArticleList Articles
		{
			get { return _articles; }
			set { _articles = value; }
		}

		public string HarnessName
		{
			get { return _harnessName; }
			set { _harnessName = value; }
		}

		public string BuildNumber
		{
			get { return _buildNumber; }
			set { _buildNumber = value; }
		}

		public PageType PageType
		{
			get { return _pageType; }
			set { _pageType = value; }
		}

		public bool MarkedForDeletion
		{
			get { return _markedForDeletion; }
			set { _markedForDeletion = value; }
		}

		public ImportType ImportType
		{
			// ImportTypeSupport computes this on every read from the object's current values;
			// nothing is stored.
			get { return ImportTypeSupport.GetImportType(this); }
		}

		public bool HasValidPageTypeForHpd
		{
			// Undefined counts as valid, so an object with no page type assigned passes.
			get { return PageType == PageType.Circuit || PageType == PageType.Undefined; }
		}

		protected string SpecialStrVal(int value)
		{
			return SpecialStrVal(value.ToString());
		}

		protected string SpecialStrVal(string value)
		{
			// For example, abc becomes "abc" followed by a space. A null value gives two quotes
			// and a space.
			return "\"" + value + "\" ";
		}

		/// <summary>
		/// These shortcuts read MainArticle, so they can add a default main article to Articles.
		/// </summary>
		public string HarnessProDGuid => MainArticle.HarnessGuid;
		public string PartNumber => MainArticle.PartNumber;
		public string PartVariant => MainArticle.PartVariant;

		public virtual Article MainArticle
		{
			get
			{
				// A null list is replaced so that a main article can always be added and returned.
				if (Articles == null)
					Articles = new ArticleList();

				// Only the first MainPart article counts. When none exists, a Component article
				// with quantity 1 is created, added and returned, so later reads get that same
				// instance.
				Article article = Articles.FirstOrDefault(a => a.PartNumberType == PartAllocation.MainPart);
				if (article == null)
				{
					var mainArticle =new Article
											{
												PartType = PlatformPartType.Component,
												PartNumberType = PartAllocation.MainPart,
												Quantity = 1
											};
					Articles.Add(mainArticle);
					return mainArticle;
				}

				return article;
			}
		}

		/// <summary>
		/// TrimStart removes only leading structure identifier characters, so any that appear later
		/// in FullDt remain.
		/// </summary>
		public virtual string GroupingKey => FullDt.TrimStart(P8Separators.StructureIdentifiers);
	    
		public string FullName
		{
			get { return _fullName; }
			set { _fullName = value; }
		}

		public string UniqueIdentifier
		{
			get { return _uniqueIdentifier; }
			set { _uniqueIdentifier = value; }
		}

		public static bool Match(P8ObjectBase left, P8ObjectBase right)
		{
			// A null left gives false through the nullable comparison. A null right is passed to
			// the instance Match, which Function answers with false.
			return left?.Match(right) == true;
		}

		/// <summary>
		/// Function's DebuggerDisplay attribute uses this; it shows FullName followed by the object
		/// ID in parentheses.
		/// </summary>
		public string DebuggerDisplay => FullName + " (" + FullObjectId + ")";
	}
}
