/*
 * Serializable list of deleted functions in which AddFunction silently ignores an entry whose
 * ObjectId is already present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.P8DeletedObjects
{
	[SerializedClass("delfnclst")]
	public class DeletedFunctionList : List<DeletedFunction>
	{
		public DeletedFunctionList()
		{
		}

		public void AddFunction(DeletedFunction deletedFunction)
		{
			// The lookup is rebuilt from the whole list on every call, so each add makes a full
			// pass over the existing entries.
			ILookup<string, DeletedFunction> allPlatformIds = this.ToLookup(f => (string)f.ObjectId, f => f);
			if (!allPlatformIds.Contains(deletedFunction.ObjectId))
				Add(deletedFunction);
		}
	}
}
