/*
 * Models an imported function on top of the identity and article data of P8ObjectBase, adding pin
 * data, terminal details, a parent link, children and associated 3D functions. The constructor
 * resets the fields to empty values and then registers serialized names that have no member here.
 * Most pin-related values are read from the first PinProperties entry, while terminal imports use
 * their own stored designation and a position-based grouping key. Match, ToString and Function3D
 * read MainArticle, which can add a main article to Articles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.Core.MultiLanguage;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.Extensions;
using QUADATO.Harness.PlatformCore.FunctionDefinitions;
using QUADATO.Harness.PlatformCore.ProjectProperties;
using QUADATO.Harness.Core.Common;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
	[DebuggerDisplay("{DebuggerDisplay}")]
	[SerializedClass("funccl")]
	public class Function : P8ObjectBase
	{
		[Serialized("pinprops")]
		protected PinIdList _pinProperties;

		[Serialized("visibleName")]
		protected string _visibleName;

		[Serialized("funcparent")]
		protected FunctionReference _parent;

		[Serialized("accessoriesFunc3D")]
		protected Function3DReferences _associated3DFunctions;

		[Serialized("terminaldeviceposition")]
		protected string _terminalDevicePosition;
		[Serialized("fulldtwithdeviceposition")]
		protected string _fullDtWithDevicePosition;
		[Serialized("terminalpindesignation")]
		protected string _terminalPinDesignation;
		[Serialized("terminalleveldesignations")]
		protected StringDict _terminalLevelDesignations;

		[Serialized("isMainFunction")]
		protected bool _isMainFunction;

		public bool IsMainFunction
		{
			get { return _isMainFunction; }
			set { _isMainFunction = value; }
		}

		[Serialized("canHaveArticleData")]
		protected bool _canHaveArticleData;

		public bool CanHaveArticleData
		{
			get { return _canHaveArticleData; }
			set { _canHaveArticleData = value; }
		}

		/// <summary>
		/// If function 3D should be inclunded into serialized data when filling object with data.
		/// </summary>
		[NonSerialized]
		public bool Include3dFunctionsOnFill = true;

		public Function()
		{
			InitializeToEmpty();
			InitializeRemoveFields();
		}

		public string TerminalDevicePosition
		{
			get { return _terminalDevicePosition; }
			set { _terminalDevicePosition = value; }
		}

		public string FullDtWithDevicePosition
		{
			get { return _fullDtWithDevicePosition; }
			set { _fullDtWithDevicePosition = value; }
		}


		public FunctionReference Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		public PinIdList PinProperties
		{
			get { return _pinProperties; }
			set { _pinProperties = value; }
		}

		public IEnumerable<string> ConnectionPointDesignations
		{
			// This is evaluated lazily, so each enumeration reads the current PinProperties and
			// yields one designation per pin.
			get { return PinProperties.Select(pinId => pinId.ConnectionPointDesignationString); }
		}

		public string TerminalPinDesignation
		{
			get	
			{
				// Terminal imports keep their own stored designation. Other functions take it from
				// the first pin, or get an empty string when there are no pins.
				if (ImportType.Terminal == ImportType)
					return _terminalPinDesignation;
				
				return PinProperties.Any() ? PinProperties.First().TerminalPinDesignation : String.Empty;
			}
			set
			{
				_terminalPinDesignation = value;
			}
		}


		public override string GroupingKey
		{
			get
			{
				// Terminals group by their position-qualified DT instead of FullDt, with leading
				// structure identifier characters removed.
				if (ImportType.Terminal == ImportType)
					return FullDtWithDevicePosition.TrimStart(P8Separators.StructureIdentifiers);

				return base.GroupingKey;
			}
		}

		public StringDict TerminalLevelDesignations
		{
			get { return _terminalLevelDesignations; }
			set { _terminalLevelDesignations = value; }
		}

		public string Level
		{
			// Level, PlugDT and ContactCoilIndex all come from the first pin only. Each falls back
			// to an empty string when there are no pins or the pin value is null.
			get { return PinProperties.FirstOrDefault()?.Level ?? string.Empty; }
	    }

		public string PlugDT
		{
			get { return PinProperties.FirstOrDefault()?.PlugDt ?? string.Empty; }
		}

		public string ContactCoilIndex
		{
			get { return PinProperties.FirstOrDefault()?.ContactCoilIndex ?? string.Empty; }
		}

		public string VisibleName
		{
			get { return _visibleName; }
			set { _visibleName = value; }
		}

		// ReSharper disable once PropertyCanBeMadeInitOnly.Global
		public List<Function> Children { get; set; }

		public HpDFunction3DReference Function3D
		{
			// Returns the first associated 3D function that matches the main article's part
			// number.
			get { return Associated3DFunctions.GetFirstMatchingFunction3D(this.PartNumber); }
		}

		public Function3DReferences Associated3DFunctions
		{
			get { return _associated3DFunctions; }
			set { _associated3DFunctions = value; }
		}

		/// <summary>
		/// Base fields are reset first. _terminalPinDesignation, _visibleName, _parent and the two
		/// terminal position fields keep whatever they held.
		/// </summary>
		public override void InitializeToEmpty()
		{
			base.InitializeToEmpty();
			_pinProperties = new PinIdList();
			_fullName = String.Empty;

			Children = new List<Function>();
			_terminalLevelDesignations = new StringDict();
			_associated3DFunctions = new Function3DReferences();
		}

		public bool IsPinLike
		{
			get { return ((FuncDefCategory)FunctionCategory).IsPinLike(); }
		}

		public override string ToString()
		{
			// MainArticle is read once and reused for part type, number and variant. If no main
			// article exists, this read adds a default one to Articles.
			var orderArticle = MainArticle;
			// Each value goes through SpecialStrVal, which quotes it and appends a space, so
			// FunctionId 5 contributes the property name, =, "5" and a space. The record type is
			// empty when PartType is negative.
			return "<O17 " +
				P8PropertyIds.Build.Name + " = " + SpecialStrVal(BuildNumber) +
				P8PropertyIds.P8Id.Name + "=" + SpecialStrVal(FullObjectId) +
				P8PropertyIds.FunctionId.Name + "=" + SpecialStrVal(FunctionId) +
				P8PropertyIds.FunctionGroup.Name + "=" + SpecialStrVal(FunctionGroup) +
				P8PropertyIds.FunctionCategory.Name + "=" + SpecialStrVal(FunctionCategory) +
				P8PropertyIds.FullDT.Name + "=" + SpecialStrVal(FullDt) +
				P8PropertyIds.RecordType_1.Name + "=" + SpecialStrVal((int)(orderArticle.PartType) >= 0 ? ((int)(orderArticle.PartType)).ToString() : "") +
				P8PropertyIds.IdentifyingDT.Name + "=" + SpecialStrVal(IdentifyingDt) +
				P8PropertyIds.DisplayedDT.Name + "=" + SpecialStrVal(DisplayedDt) +
				P8PropertyIds.IdentifyingDTWithoutProjStruc.Name + "=" + SpecialStrVal(IdentifyingDtWithoutProjStruc) +
				P8PropertyIds.PartNumber_1.Name + "=" + SpecialStrVal(orderArticle.PartNumber) +
				P8PropertyIds.PartVariant_1.Name + "=" + SpecialStrVal(orderArticle.PartVariant) +
				P8PropertyIds.TerminalPinDesignation.Name + "=" + SpecialStrVal(TerminalPinDesignation) +
				P8PropertyIds.Level.Name + "=" + SpecialStrVal(Level) +
				P8PropertyIds.FullName.Name + "=" + SpecialStrVal(FullName) +
				P8PropertyIds.PlugDT.Name + "=" + SpecialStrVal(PlugDT) +
				P8PropertyIds.ContactCoilIndex.Name + "=" + SpecialStrVal(ContactCoilIndex) +
				P8PropertyIds.RepresentationType.Name + "=" + SpecialStrVal(PageType.ToString()) +
				P8PropertyIds.HarnessName.Name + "=" + SpecialStrVal(HarnessName) +
				"/>";
		}

		/// <summary>
		/// Checks in this order: a non-blank equal harness GUID, then an equal FullObjectId, then a
		/// non-blank equal FullDt. The first hit wins, and an argument that is not a Function never
		/// matches.
		/// </summary>
		public override bool Match(P8Datum other)
		{
			var comparedFunction = other as Function;
			if (comparedFunction == null)
				return false;

			// A blank GUID on this side skips the check even if the other function has one.
			// Reading MainArticle on either side can add a default main article.
			if (!MainArticle.HarnessGuid.IsNullOrWhiteSpace() && MainArticle.HarnessGuid == comparedFunction.MainArticle.HarnessGuid)
				return true;

			if (FullObjectId == comparedFunction.FullObjectId)
				return true;
			
			if (!FullDt.IsNullOrWhiteSpace() && FullDt == comparedFunction.FullDt)
				return true;

			return false;
		}

		public bool IsChildFunction
		{
			get
			{
				// Returns true only when the parent resolves and its category is none of 0, 22 or
				// 102. A missing or unresolved parent means this is not a child.
				Function parent = _parent?.GetReference();
				return parent != null && parent.FunctionCategory != 0
						              && parent.FunctionCategory != 22
							          && parent.FunctionCategory != 102;
			}
		}

		private void InitializeRemoveFields()
		{
			// Only the func3D entry has a callback, which adds each value read under that name to
			// Associated3DFunctions. The constructor creates that collection through
			// InitializeToEmpty before this registration.
			this.AddRemovedField("fulldtwithoutdeviceposition", typeof(string));
			this.AddRemovedField("func3D", typeof(HpDFunction3DReference), func3D => Associated3DFunctions.Add((HpDFunction3DReference)func3D));
			this.AddRemovedField("MergedFunctions", typeof(StringList));
		}
	}
}
