using System.Collections.Generic;

namespace QUADATO.Harness.Core.Platform
{
    /// <summary>
    /// A P8 3D macro of a part as the platform bridge reads it: its name and the names of its handles.
    /// </summary>
    public class Quadato3DMacro
    {
        private string _name;
        private List<string> _handles;

        public Quadato3DMacro()
        {
            _name = string.Empty;
            _handles = new List<string>();
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public List<string> Handles
        {
            get { return _handles; }
            set { _handles = value; }
        }
    }
}
