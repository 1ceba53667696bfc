using System.Globalization;

namespace QUADATO.Harness.Core.Props
{
    /// <summary>
    /// A number with its unit, e.g. a length of 1.5 with the unit "m".
    /// </summary>
    public class ValueHolder
    {
        private double _value;
        private string _unitId;

        public ValueHolder() : this(0, string.Empty)
        {
        }

        public ValueHolder(double value, string unitId)
        {
            _value = value;
            _unitId = unitId ?? string.Empty;
        }

        public double Value => _value;

        /// <summary>
        /// The unit as written after the number, lower case ("mm", "m", "in", ...); empty when none was given.
        /// </summary>
        public string UnitId => _unitId ?? string.Empty;

        public override string ToString()
        {
            var value = _value.ToString(CultureInfo.InvariantCulture);
            return UnitId.Length == 0 ? value : value + " " + UnitId;
        }
    }
}
