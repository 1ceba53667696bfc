using System.Collections.Generic;

namespace QUADATO.Harness.Core.Platform
{
    /// <summary>
    /// The connection points that a P8 macro places, as the platform bridge reads them.
    /// </summary>
    public class ConnectionPointsPattern
    {
        private string _name;
        private List<ConnectorPinPatternItem> _items;

        public ConnectionPointsPattern()
        {
            _name = string.Empty;
            _items = new List<ConnectorPinPatternItem>();
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public List<ConnectorPinPatternItem> Items
        {
            get { return _items; }
            set { _items = value; }
        }
    }
}
