/*
 * Describes a wire between two connection ends, with a number, a designation and a cable flag kept
 * in serialized fields behind plain properties. The constructor calls InitializeToEmpty, which
 * fills both ends with fresh ConnectionEnd objects and blank strings, so both ends are set right
 * after construction. ToString emits one tag of name=value pairs built from inherited platform
 * properties and the main article. Match decides whether two connections are the same wire.
 */
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.PlatformCore.ProjectProperties;
namespace QUADATO.Harness.PlatformCore.P8Objects
{
    [SerializedClass("connectioncl")]
    public class Connection : P8ObjectBase
    {
        [Serialized("connnr")]
        protected string _connectionNumber;

        [Serialized("conndesig")]
        protected string _connectionDesignation;

        [Serialized("iscblconn")]
        protected bool _isCableConnection;

        [Serialized("sconnend")]
        protected ConnectionEnd _sourceConnectionEnd;

        [Serialized("tconnend")]
        protected ConnectionEnd _targetConnectionEnd;


        public Connection()
        {
            InitializeToEmpty();
        }
        #region hacky properties
        public string Source { get; set; }
        public string Target { get; set; }
        #endregion
        public string ConnectionNumber
        {
            get { return _connectionNumber; }
            set { _connectionNumber = value; }
        }

        public string ConnectionDesignation
        {
            get { return _connectionDesignation; }
            set { _connectionDesignation = value; }
        }

        public bool IsCableConnection
        {
            get { return _isCableConnection; }
            set { _isCableConnection = value; }
        }

        public ConnectionEnd SourceConnectionEnd
        {
            get { return _sourceConnectionEnd; }
            set { _sourceConnectionEnd = value; }
        }

        public ConnectionEnd TargetConnectionEnd
        {
            get { return _targetConnectionEnd; }
            set { _targetConnectionEnd = value; }
        }

        public override void InitializeToEmpty()
        {
            base.InitializeToEmpty();
            _sourceConnectionEnd = new ConnectionEnd();
            _targetConnectionEnd = new ConnectionEnd();
            Source = string.Empty;
            Target = string.Empty;
            _isCableConnection = false;
            _connectionNumber = string.Empty;
        }

        public override string ToString()
        {
            // The main article is read once and supplies the part number and variant fields below.
            var art = MainArticle;
            // Each value passes through SpecialStrVal. Source and target are composed from device
            // and pin with the P8Separators, and the representation type is the page type as text.
            return "<O18 "
                   + P8PropertyIds.Build.Name + "=" + SpecialStrVal(BuildNumber)
                   + P8PropertyIds.P8Id.Name + "=" + SpecialStrVal(FullObjectId)
                   + P8PropertyIds.FunctionId.Name + "=" + SpecialStrVal(FunctionId) 
                   + P8PropertyIds.FunctionGroup.Name + "=" + SpecialStrVal(FunctionGroup)
                   + P8PropertyIds.FunctionCategory.Name + "=" + SpecialStrVal(FunctionCategory)
                   + P8PropertyIds.Source.Name + "=" + SpecialStrVal(SourceConnectionEnd.ComposeFullName(P8Separators.BetweenDeviceAndPin, P8Separators.InFullPinName))
                   + P8PropertyIds.HarnessName.Name + "=" + SpecialStrVal(HarnessName)
                   + P8PropertyIds.SourceStrippingLength.Name + "=" + SpecialStrVal(SourceConnectionEnd.StrippingLength)
                   + P8PropertyIds.Target.Name + "="
                   + SpecialStrVal(
                      TargetConnectionEnd.ComposeFullName(P8Separators.BetweenDeviceAndPin, P8Separators.InFullPinName))
                   + P8PropertyIds.TargetStrippingLength.Name + "=" + SpecialStrVal(TargetConnectionEnd.StrippingLength)
                   + P8PropertyIds.ConnectionColorNumber.Name + "=" + SpecialStrVal(ConnectionNumber)
                   + P8PropertyIds.ConnectionDesignation.Name + "=" + SpecialStrVal(ConnectionDesignation)
                   + P8PropertyIds.FullDT.Name + "=" + SpecialStrVal(FullDt)
                   + P8PropertyIds.IdentifyingDT.Name + "=" + SpecialStrVal(IdentifyingDt)
                   + P8PropertyIds.PartNumber_1.Name + "=" + SpecialStrVal(art.PartNumber)
                   + P8PropertyIds.PartVariant_1.Name + "=" + SpecialStrVal(art.PartVariant)
                   + P8PropertyIds.RepresentationType.Name + "=" + SpecialStrVal(PageType.ToString())
                   + "/>";
        }

        public override bool Match(P8Datum other)
        {
            var otherConn = other as Connection;
            if (otherConn is null)
            {
                return false;
            }
            // Both ends must match. Then either the main articles share a non-blank harness GUID,
            // or the full DT is equal and either the designations are equal and non-blank or the
            // object ids compare equal. Because && binds tighter than ||, the GUID test and the DT
            // branch are alternatives. For example, equal ends, blank GUIDs, the same DT and
            // designation "W1" on both sides match.
            return SourceConnectionEnd.Match(otherConn.SourceConnectionEnd)
                && TargetConnectionEnd.Match(otherConn.TargetConnectionEnd) 
                &&(!MainArticle.HarnessGuid.IsNullOrWhiteSpace() && MainArticle.HarnessGuid == otherConn.MainArticle.HarnessGuid 
                || FullDt == otherConn.FullDt && (!ConnectionDesignation.IsNullOrWhiteSpace() && ConnectionDesignation == otherConn.ConnectionDesignation || FullObjectId == otherConn.FullObjectId));
        }
    }
}
