/*
 * Groups deleted functions into lists keyed by their FullDt string, creating a key's list the
 * first time that key appears.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.P8DeletedObjects
{
	[SerializedClass("p8delobjs")]
	public class PlatformDeletedObjects : Dictionary<string, DeletedFunctionList>
	{
		public PlatformDeletedObjects()
		{
		}

		public void AddDeletedFunction(DeletedFunction function)
		{
			DeletedFunctionList functionsWithTheSameKey;
			// A null FullDt makes the dictionary lookup throw ArgumentNullException.
			if (!TryGetValue(function.FullDt, out functionsWithTheSameKey))
			{
				functionsWithTheSameKey = new DeletedFunctionList();

				Add(function.FullDt, functionsWithTheSameKey );
			}
			
			functionsWithTheSameKey.AddFunction(function);
		}

		public void AddDeletedFunctions(List<DeletedFunction> functions)
		{
			// Each entry goes through AddDeletedFunction, so the same per-key grouping applies to
			// every item.
			functions.EmptyIfNull().ForEach(AddDeletedFunction);
		}
	}
}
