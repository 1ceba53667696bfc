/*
 * Identifies a pin by value through five designation strings, each stored with null replaced by
 * empty. Equality compares all five parts, ordinally by default or ignoring case through the
 * two-argument Equals. GetHashCode hashes every part ordinally, which matches the default Equals,
 * so dictionaries and hash sets match pins case-sensitively.
 */
using System;

namespace QUADATO.Harness.Core.LibEntities
{
    /// <summary>
    /// Identifies one pin of a function by value: terminal/pin designation, plug designation, contact/coil index,
    /// level and one connection point designation. Null parts count as empty.
    /// </summary>
    public class PinID : IEquatable<PinID>
    {
        /// <summary>
        /// These are set only in the constructor, where null becomes empty, and the getters' ??
        /// fallback gives the same empty value.
        /// </summary>
        private string _terminalPinDesignation;
        private string _plugDt;
        private string _contactCoilIndex;
        private string _level;
        private string _connectionPointDesignation;

        /// <summary>
        /// All parts are empty, so this equals any PinID built from nulls or empty strings.
        /// </summary>
        public PinID() : this(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }

        public PinID(string terminalPinDesignation, string plugDt, string contactCoilIndex, string level, string connectionPointDesignation)
        {
            _terminalPinDesignation = terminalPinDesignation ?? string.Empty;
            _plugDt = plugDt ?? string.Empty;
            _contactCoilIndex = contactCoilIndex ?? string.Empty;
            _level = level ?? string.Empty;
            _connectionPointDesignation = connectionPointDesignation ?? string.Empty;
        }

        public string TerminalPinDesignation => _terminalPinDesignation ?? string.Empty;

        public string PlugDt => _plugDt ?? string.Empty;

        public string ContactCoilIndex => _contactCoilIndex ?? string.Empty;

        public string Level => _level ?? string.Empty;

        public string ConnectionPointDesignationString => _connectionPointDesignation ?? string.Empty;

        public bool Equals(PinID other)
        {
            return Equals(other, false);
        }

        /// <summary>
        /// Compares all five parts; <paramref name="ignoreCase"/> compares them case-insensitively (P8 designations
        /// differing only in case name the same pin, as ConnectionEnd.Match takes them).
        /// </summary>
        public bool Equals(PinID other, bool ignoreCase)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }

            // For example, pin designations "A1" and "a1" are equal with ignoreCase and unequal
            // without it.
            var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return string.Equals(TerminalPinDesignation, other.TerminalPinDesignation, comparison)
                   && string.Equals(PlugDt, other.PlugDt, comparison)
                   && string.Equals(ContactCoilIndex, other.ContactCoilIndex, comparison)
                   && string.Equals(Level, other.Level, comparison)
                   && string.Equals(ConnectionPointDesignationString, other.ConnectionPointDesignationString, comparison);
        }

        public override bool Equals(object obj)
        {
            // Anything that is not a PinID becomes null and gives false, and this comparison is
            // always case-sensitive.
            return Equals(obj as PinID, false);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-add wrap around instead of throwing in a checked build.
            // Multiplying by 31 at each step makes the result depend on which part holds which
            // value, not only on the set of values.
            unchecked
            {
                var hash = 17;
                hash = hash * 31 + StringComparer.Ordinal.GetHashCode(TerminalPinDesignation);
                hash = hash * 31 + StringComparer.Ordinal.GetHashCode(PlugDt);
                hash = hash * 31 + StringComparer.Ordinal.GetHashCode(ContactCoilIndex);
                hash = hash * 31 + StringComparer.Ordinal.GetHashCode(Level);
                hash = hash * 31 + StringComparer.Ordinal.GetHashCode(ConnectionPointDesignationString);
                return hash;
            }
        }

        public override string ToString()
        {
            // The order of parts here is plug, pin, connection point, contact/coil index, then
            // level, unlike the constructor's order. Empty parts keep their separators, so plug
            // "X1" with pin "3" and the other parts empty gives "X1|3|||".
            return string.Join("|", PlugDt, TerminalPinDesignation, ConnectionPointDesignationString, ContactCoilIndex, Level);
        }
    }
}
