/*
 * Holds the stored record of one deleted function: its full object ID, its FullDt string and
 * harness GUID, and a nested list of deleted children. The attribute on each field supplies the
 * key under which that field is serialized.
 */
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.P8DeletedObjects
{
	[SerializedClass("delfnccl")]
	public class DeletedFunction
	{
		[Serialized("delobjid")]
		protected FullObjectId _objectId;
		[Serialized("delfulldt")]
		protected string _fullDt;
		[Serialized("delhpdguid")]
		protected string _harnessGuid;
		/// <summary>
		/// Children make the deleted records a tree; the field stays null unless it is assigned.
		/// </summary>
		[Serialized("delchldrn")]
		protected DeletedFunctionList _children;

		public DeletedFunction()
		{
		}
        
		public FullObjectId ObjectId
		{
			get { return _objectId; }
			set { _objectId = value; }
		}

		public string FullDt
		{
			get { return _fullDt; }
			set { _fullDt = value; }
		}

		public string HarnessGuid
		{
			get { return _harnessGuid; }
			set { _harnessGuid = value; }
		}

		public DeletedFunctionList Children
		{
			get { return _children; }
			set { _children = value; }
		}
	}
}
