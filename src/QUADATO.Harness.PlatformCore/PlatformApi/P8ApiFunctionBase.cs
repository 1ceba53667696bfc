/*
 * Wraps a data-model function and copies its visible name, string identifier, main-function flag
 * and article-data flag into a harness Function. When the target asks for it, the function's 3D
 * counterparts are attached as well. Every property read first goes through IsApiPropertyValid,
 * which treats an absent or empty property as unset. Unset flags therefore come out false and
 * unset strings come out empty. The merged view takes every cross-referenced function, merges them
 * by full name and groups the result in GroupedMergedFunctions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.E3D;
using QUADATO.Harness.Common;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.Extensions;
using Function = Quadato.EplApi.DataModel.Function;
using ArticleReference = Quadato.EplApi.DataModel.ArticleReference;

namespace QUADATO.Harness.PlatformCore.PlatformApi
{
	public class P8ApiFunctionBase : P8StorableObject<P8Objects.Function>
	{
		public P8ApiFunctionBase(Function function) : base(function)
		{
		}

		protected new Function Function => _p8StorableObject as Function;

		/// <summary>
		/// True when either the main-function flag or the terminal-main flag is present, non-empty
		/// and true.
		/// </summary>
		public bool IsMainFunction => 
			((IsApiPropertyValid(Quadato.EplApi.DataModel.Properties.Function.FUNC_MAINFUNCTION) && Function.Properties.FUNC_MAINFUNCTION.ToBool()) ||
			(IsApiPropertyValid(Quadato.EplApi.DataModel.Properties.Function.FUNC_TERMINAL_MAIN) && Function.Properties.FUNC_TERMINAL_MAIN.ToBool()));

		public bool CanHaveArticleData => IsApiPropertyValid(Quadato.EplApi.DataModel.Properties.Function.FUNC_CANHAVEARTICLEDATA) && Function.Properties.FUNC_CANHAVEARTICLEDATA.ToBool();

		public override void FillProperties(P8Objects.Function function)
		{
			base.FillProperties(function);
			function.VisibleName = VisibleName;
			function.UniqueIdentifier = StringIdentifier;
			function.IsMainFunction = IsMainFunction;
			function.CanHaveArticleData = CanHaveArticleData;

			// Include3dFunctionsOnFill must already be set on the target before this call; the
			// type check skips the 3D step when the stored object is not a data-model function.
			if (function.Include3dFunctionsOnFill && _p8StorableObject is Function eplFunc)
			{
				FillMergedFunctions(function, eplFunc);
			}
		}

		public string VisibleName => IsApiPropertyValid(Quadato.EplApi.DataModel.Properties.FunctionBase.FUNC_VISIBLENAME) ? Function.Properties.FUNC_VISIBLENAME.ToString() : string.Empty;
		public string StringIdentifier => HpDPlacement3D.ExtractId(Function?.ToStringIdentifier());

		protected override IEnumerable<MergedP8Object<P8Objects.Function>> GetMergedP8Objects()
		{
			// Cross-references that are not functions are dropped before merging.
			return 
				Function.CrossReferencedObjectsAll
					.OfType<Function>()
					.CreateMergedObjectsByFullName<P8Objects.Function>();
		}

		public override GroupedMergedP8Objects<MergedP8Object<P8Objects.Function>, P8Objects.Function> GetGroupedMergedP8Objects()
		{
			return new GroupedMergedFunctions(GetMergedP8Objects());
		}

		protected override FunctionDefinition FunctionDefinition => Function.FunctionDefinition;
		protected override IEnumerable<ArticleReference> ArticleReferences => Function.ArticleReferences;
		/// <summary>
		/// A manual placement type takes precedence over the page type; if neither is available, 0
		/// is used.
		/// </summary>
		protected override int P8PageType => (int)(Function?.ManualPlacementType ?? Function?.Page?.PageType ?? 0);

		/// <summary>
		/// Two overloads are needed because the function-base and function property enums are
		/// separate types.
		/// </summary>
		protected bool IsApiPropertyValid(Quadato.EplApi.DataModel.Properties.FunctionBase functionPropertyName)
		{
			return Function.Properties.Exists(functionPropertyName) && (!Function.Properties[functionPropertyName].IsEmpty);
		}

		protected bool IsApiPropertyValid(Quadato.EplApi.DataModel.Properties.Function functionPropertyName)
		{
			return Function.Properties.Exists(functionPropertyName) && (!Function.Properties[functionPropertyName].IsEmpty);
		}

		/// <summary>
		/// Checks existence and emptiness for functionPropertyName but returns the separately
		/// passed functionPropertyValue, so the caller must pass the value that belongs to that
		/// name.
		/// </summary>
		protected string GetFunctionPropertyValue(Quadato.EplApi.DataModel.Properties.Function functionPropertyName,
			PropertyValue functionPropertyValue)
		{
			var function = _p8StorableObject as Function;
			if (function == null) return string.Empty;
			if (!function.Properties.Exists(functionPropertyName) || function.Properties[functionPropertyName].IsEmpty)
				return string.Empty;

			return functionPropertyValue.ToString();
		}

		protected void FillMergedFunctions(P8Objects.Function function, Function funcQuadato)
		{
			try
			{
				// Any exception during merging or conversion is logged and swallowed; 3D functions
				// added before the failure remain in Associated3DFunctions.
				var eplFuncMerged = new Quadato.EplApi.DataModel.MergedFunction(funcQuadato);

				var eplFunctions = eplFuncMerged.MergedObjects
					.OfType<Function3D>();

				foreach (var eplFunction in eplFunctions)
				{
					// Functions whose conversion yields null are skipped rather than added.
					var hpdFunction = eplFunction.ToHpDFunction3D();

					if (hpdFunction != null)
					{
						function.Associated3DFunctions.Add(hpdFunction);
					}
				}
			}
			catch (Exception e)
			{
				Log.WriteException(e, true);
			}
		}
	}
}
