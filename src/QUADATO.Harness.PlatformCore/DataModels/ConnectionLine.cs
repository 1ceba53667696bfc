/*
 * Represents a connection in the line tree, holding a persisted reference to the connection data
 * and exposing its two ends. Naming, the designation and the rapidifiable flag all treat cable
 * connections specially. GetCeasedLine snapshots the name and both end names into a
 * ConnectionCeasedLine.
 */
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("ConnectionLine")]
    public class ConnectionLine : ObjectLine
    {
        [Serialized("connection")]
        protected ConnectionReference _connection;

        public ConnectionLine()
        {
        }

        public ConnectionLine(BaseLine parentLine, System.Collections.Generic.IEnumerable<BaseLine> childrenLines,
            Connection connection) : base(parentLine, childrenLines)
        {
            Connection = connection;
        }

        public ConnectionReference Connection
        {
            get => _connection;
            // Only the constructor sets the reference; the parameterless constructor leaves it
            // unset.
            private set => _connection = value;
        }

        public override P8Datum GetDataObject()
        {
            return (Connection)Connection;
        }

        /// <summary>
        /// Cable connections always use the number; otherwise the designation wins, then the
        /// number, then the base name; e.g. designation empty and number "12" gives "12".
        /// </summary>
        public override string GetName()
        {
            var connection = (Connection)Connection;
            if (connection.IsCableConnection) return connection.ConnectionNumber;
            if (!connection.ConnectionDesignation.IsNotNullOrEmpty())
                return connection.ConnectionNumber.IsNotNullOrEmpty() ? connection.ConnectionNumber : base.GetName();
            return connection.ConnectionDesignation;
        }

        /// <summary>
        /// Cable connections are never rapidifiable, whatever the base rule says.
        /// </summary>
        public override bool IsRapidifiable => !IsCableConnection && base.IsRapidifiable;

        public ConnectionEnd GetSource()
        {
            // The null-conditional gives null when the cast yields no connection.
            return ((Connection)Connection)?.SourceConnectionEnd;
        }

        public ConnectionEnd GetTarget()
        {
            return ((Connection)Connection)?.TargetConnectionEnd;
        }

        /// <summary>
        /// A type test on the data object, unlike the connection's own IsCableConnection property
        /// used in GetName.
        /// </summary>
        public bool IsCableConnection => GetDataObject() is CableConnection;
        /// <summary>
        /// Neither parent property carries a Serialized attribute.
        /// </summary>
        public FunctionLine SourceParentLine { get; set; }

        public FunctionLine TargetParentLine { get; set; }

        public string ConnectionDesignation
        {
            get
            {
                var connection = (Connection)Connection;
                // Cable connections report an empty designation.
                return connection.IsCableConnection ? string.Empty : connection.ConnectionDesignation;
            }
        }

        public override CeasedLine GetCeasedLine(string harnessGuid, BaseLine parentLine)
        {
            // Missing ends become empty strings rather than null in the ceased line.
            return new ConnectionCeasedLine(parentLine, GetName(), GetPartVariant(), harnessGuid, ImportType)
            {
                SourceFullName = GetSource()?.ComposeFullName() ?? string.Empty,
                TargetFullName = GetTarget()?.ComposeFullName() ?? string.Empty
            };
        }
    }
}
