/*
 * A connection whose main article can come from a referenced cable definition function, with its
 * own rule for deciding whether another datum is the same cable. Matching is tried first by
 * harness GUID, then by designation together with connection number, object id or both ends.
 */
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence;


namespace QUADATO.Harness.PlatformCore.P8Objects
{
    [SerializedClass("CableConnection")]
    public class CableConnection : Connection
    {
        [Serialized("cableDefinition")]
        protected FunctionReference _cableDefinition;
        public FunctionReference CableDefinition
        {
            get { return _cableDefinition; }
            set { _cableDefinition = value; }
        }

        public override Article MainArticle
        {
            get
            {
                // GetReference is tested as well, since a reference object may exist without
                // resolving to a function; then the inherited main article is used.
                if (_cableDefinition != null && _cableDefinition.GetReference() != null)
                {
                    return _cableDefinition.GetReference().MainArticle;
                }
                return base.MainArticle;
            }
        }

        public override bool Match(P8Datum other)
        {
            CableConnection cable = other as CableConnection;
            if (cable == null)
            {
                return false;
            }

            // A shared non-blank HarnessGuid matches at once; otherwise FullDt must be equal, and
            // then a non-blank equal connection number, an equal FullObjectId, or matching source
            // and target ends is enough.
            return (!MainArticle.HarnessGuid.IsNullOrWhiteSpace()
                && MainArticle.HarnessGuid == cable.MainArticle.HarnessGuid)
                    || (FullDt == cable.FullDt
                        && (!ConnectionNumber.IsNullOrWhiteSpace() && ConnectionNumber == cable.ConnectionNumber
                           || FullObjectId == cable.FullObjectId
                           || (SourceConnectionEnd.Match(cable.SourceConnectionEnd) && TargetConnectionEnd.Match(cable.TargetConnectionEnd))));
        }
    }
}
