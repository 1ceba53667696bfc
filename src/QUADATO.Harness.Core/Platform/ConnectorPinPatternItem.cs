/*
 * Stores one connection point of a connector macro as three read-only values, which only the
 * constructor sets.
 */
namespace QUADATO.Harness.Core.Platform
{
    /// <summary>
    /// One connection point of a connector macro: its designation, level and plug.
    /// </summary>
    public class ConnectorPinPatternItem
    {
        private string _connectionPointDesignation;
        private int _level;
        private string _plugDesignation;

        public ConnectorPinPatternItem() : this(string.Empty, 0, string.Empty)
        {
        }

        /// <summary>
        /// Null designations become empty strings, so neither designation property returns null.
        /// The parameterless constructor gives empty designations and level 0.
        /// </summary>
        public ConnectorPinPatternItem(string connectionPointDesignation, int level, string plugDesignation)
        {
            _connectionPointDesignation = connectionPointDesignation ?? string.Empty;
            _level = level;
            _plugDesignation = plugDesignation ?? string.Empty;
        }

        public string ConnectionPointDesignation => _connectionPointDesignation;

        public int Level => _level;

        public string PlugDesignation => _plugDesignation;
    }
}
