/*
 * Stores references to lines of mixed kinds in one serialized list per line kind, and presents
 * them as a single sequence of covariant base-line references. Add routes a line to its list
 * through a type switch built in the constructor, GetEnumerator concatenates all lists in a fixed
 * order, and SetMatchingReferences resolves every stored reference against a lookup of lines.
 * BaseLine uses one container for its parent and one for its children, so the enumeration order
 * decides which entry GetParentLine returns first.
 */
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.Common.Utils;
using QUADATO.Harness.PlatformCore.Interfaces;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("LineReferencesContainer")]
    public class LineReferencesContainer : IEnumerable<ICovariantReference<BaseLine>>
    {
        /// <summary>
        /// Not serialized; the constructor rebuilds it.
        /// </summary>
        private readonly TypeSwitch _switch;

        [Serialized("functionLineReferences")]
        protected FunctionLineReferenceList _functionLineReferences;

        [Serialized("connectionLineReferences")]
        protected ConnectionLineReferenceList _connectionLineReferences;

        [Serialized("mainArticleLineReferences")]
        protected MainArticleLineReferenceList _mainArticleLineReferences;

        [Serialized("accessoryLineReferences")]
        protected AccessoryLineReferenceList _accessoryLineReferences;

        [Serialized("harnessLineReferences")]
        protected HarnessLineReferenceList _harnessLineReferences;

        [Serialized("terminalLineReferences")]
        protected TerminalLineReferenceList _terminalLineReferences;

        [Serialized("pinLineReferences")]
        protected PinLineReferenceList _pinLineReferences;
        
        [Serialized("pinParentLineReferences")]
        protected PinParentLineReferenceList _pinParentLineReferences;
        
        [Serialized("cableLineReferences")]
        protected CableLineReferenceList _cableLineReferences;

        [Serialized("ceasedLineReferences")]
        protected CeasedLineReferenceList _ceasedLineReferences;
        

        public LineReferencesContainer()
        {
            _functionLineReferences = new FunctionLineReferenceList();
            _connectionLineReferences = new ConnectionLineReferenceList();
            _mainArticleLineReferences = new MainArticleLineReferenceList();
            _accessoryLineReferences = new AccessoryLineReferenceList();
            _harnessLineReferences = new HarnessLineReferenceList();
            _cableLineReferences = new CableLineReferenceList();
            _ceasedLineReferences = new CeasedLineReferenceList();
            _terminalLineReferences = new TerminalLineReferenceList();
            _pinLineReferences = new PinLineReferenceList();
            _pinParentLineReferences = new PinParentLineReferenceList();
            
            // Each case adds to the list instance assigned just above, so the lists must be
            // created before the switch. HarnessLine and CableLine derive from FunctionLine, so
            // which list receives them depends on how TypeSwitch matches Case versus CaseIs and on
            // the order of the cases.
            _switch = new TypeSwitch()
                .Case<FunctionLine>(_functionLineReferences.Add)
                .Case<ConnectionLine>(_connectionLineReferences.Add)
                .Case<MainArticleLine>(_mainArticleLineReferences.Add)
                .CaseIs<AccessoryLine>(_accessoryLineReferences.Add,false)
                .Case<HarnessLine>(_harnessLineReferences.Add)
                .Case<CableLine>(_cableLineReferences.Add)
                .Case<TerminalLine>(_terminalLineReferences.Add)
                .Case<PinLine>(_pinLineReferences.Add)
                .Case<PinParentLine>(_pinParentLineReferences.Add)
                .CaseIs<CeasedLine>(_ceasedLineReferences.Add,false);
        }

        public void Add(BaseLine line)
        {
            // A line whose type matches no case is handled as TypeSwitch decides; no list here
            // receives it.
            _switch.Evaluate(line);    
        }

        public IEnumerator<ICovariantReference<BaseLine>> GetEnumerator()
        {
            // The order differs from the switch order: function, connection, terminal, main
            // article, accessory, harness, cable, pin, pin parent, ceased; so a function reference
            // is returned before a harness reference.
            var lineReferencesEnumerator = _functionLineReferences
                .Concat<ICovariantReference<BaseLine>>(_connectionLineReferences)
                .Concat(_terminalLineReferences)
                .Concat(_mainArticleLineReferences)
                .Concat(_accessoryLineReferences)
                .Concat(_harnessLineReferences)
                .Concat(_cableLineReferences)
                .Concat(_pinLineReferences)
                .Concat(_pinParentLineReferences)
                .Concat(_ceasedLineReferences)
                .GetEnumerator();

            // Wrapping the concatenation in an iterator defers reading the lists until the first
            // MoveNext.
            while (lineReferencesEnumerator.MoveNext())
            {
                yield return lineReferencesEnumerator.Current;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// All ten lists are resolved against the same string-keyed lookup, with the same false
        /// argument for each.
        /// </summary>
        public void SetMatchingReferences(Dictionary<string, BaseLine> lines)
        {
            _functionLineReferences.ForEach(r => r.SetMatchingReference(lines, false));
            _terminalLineReferences.ForEach(r => r.SetMatchingReference(lines, false));
            _pinLineReferences.ForEach(r => r.SetMatchingReference(lines, false));
            _pinParentLineReferences.ForEach(r => r.SetMatchingReference(lines, false));
            _connectionLineReferences.ForEach(r => r.SetMatchingReference(lines, false));
            _mainArticleLineReferences.ForEach(r => r.SetMatchingReference(lines, false));
            _accessoryLineReferences.ForEach(r => r.SetMatchingReference(lines, false));
            _harnessLineReferences.ForEach(r => r.SetMatchingReference(lines, false));
            _cableLineReferences.ForEach(r => r.SetMatchingReference(lines, false));
            _ceasedLineReferences.ForEach(r => r.SetMatchingReference(lines, false));
        }
    }
}
