/*
 * Records a deleted connection: it carries everything a deleted function does, plus the pin IDs at
 * its two ends.
 */
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.PlatformCore.P8Objects;
namespace QUADATO.Harness.PlatformCore.P8DeletedObjects
{
	[SerializedClass("delconncl")]
	public class DeletedConnection : DeletedFunction
	{
		/// <summary>
		/// These two pin IDs identify the endpoints that the connection joined.
		/// </summary>
		protected PinID _sourcePinId;
		protected PinID _targetPinId;

		public DeletedConnection()
		{
		}
    
		public PinID SourcePinId
		{
			get { return _sourcePinId; }
			set	{ _sourcePinId = value; }
		}

		public PinID TargetPinId
		{
			get { return _targetPinId; }
			set	{ _targetPinId = value; }
		}
	}
}
