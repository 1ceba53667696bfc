/*
 * In-memory model of an XML element: a name, a dictionary of attributes and an ordered list of
 * children. ToXElement turns it into an XElement tree by calling itself on each child.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.PlatformCore.ProjectProperties;

namespace QUADATO.Harness.PlatformCore.XmlElements
{
    public class PxfBase
    {
        public PxfBase(string name)
        {
            Name = name;
            Attributes = new Dictionary<string, string>();
            SubElements = new List<PxfBase>();
        }

        public string Name { get; set; }

        public Dictionary<string, string> Attributes { get; private set; }

        public IList<PxfBase> SubElements { get; private set; }

        public void AddAttribute(P8PropertyBase prop, string value, bool allowEmptyValue = false)
        {
            AddAttribute(prop.Name, value, allowEmptyValue);
        }

        public void AddAttribute(string name, string value, bool allowEmptyValue = false)
        {
            // Blank names are ignored, and so are blank values unless allowEmptyValue is set, in
            // which case a null value is stored as an empty string. A repeated name overwrites the
            // earlier value.
            if (name.IsNullOrWhiteSpace() || (!allowEmptyValue && value.IsNullOrWhiteSpace()))
            {
                return;
            }

            Attributes[name] = value ?? string.Empty;
        }

        public void AddElement(PxfBase child)
        {
            SubElements.Add(child);
        }

        public virtual XElement ToXElement()
        {
            var el = new XElement(Name);
            // Attributes are written sorted by name, so the order in which they were added has no
            // effect on the output; children keep their insertion order.
            Attributes.OrderBy(kvp => kvp.Key).Select(kvp => new XAttribute(kvp.Key, kvp.Value)).ForEach(el.Add);
            SubElements.Select(sub => sub.ToXElement()).ForEach(el.Add);
            return el;
        }

        public bool ParseXElement(XElement element)
        {
            return false;
        }
    }
}
