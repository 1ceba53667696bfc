/*
 * Holds one category, group and id triple that is set once in the constructor; the private setters
 * keep it from being changed outside this class.
 */
using QUADATO.Harness.PlatformCore.Enums;

namespace QUADATO.Harness.PlatformCore
{
	public class FuncTemplateRowDef
	{
		public FuncTemplateRowDef(
			FuncDefCategory funcDefCategory,
			FuncDefGroup funcDefGroup,
			FuncDefId funcDefId)
		{
			FuncDefCategory = funcDefCategory;
			FuncDefGroup = funcDefGroup;
			FuncDefId = funcDefId;
		}

		public FuncDefCategory FuncDefCategory { get; private set; }

		public FuncDefGroup FuncDefGroup { get; private set; }

		public FuncDefId FuncDefId { get; private set; }
	}
}
