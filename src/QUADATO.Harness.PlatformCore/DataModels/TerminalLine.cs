/*
 * Terminal function lines override naming and matching: a child terminal is named by its
 * designation plus its device position, and matching compares child functions. The file also holds
 * reference wrappers for pin and terminal lines, plus typed lists whose Add overloads accept lines
 * directly through implicit conversion.
 */
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    /// <summary>
    /// The terminal line data model class representing <see cref="Function"/> Pin or ReferenceTerminal.
    /// </summary>
    [SerializedClassAttribute("TerminalLine")]
    public class TerminalLine : FunctionLine
    {
        public TerminalLine() { }

        public TerminalLine(BaseLine parentLine, IEnumerable<BaseLine> childrenLines, Function function)
            : base(parentLine, childrenLines, function) { }

        public override string GetName()
        {
            // Example: FullDt =X1 with TerminalDevicePosition 3 gives =X1[3]. A function without a
            // parent keeps the base name, and a missing function gives an empty string.
            var fn = (Function)Function;
            if (fn == null)
            {
                return string.Empty;
            }
            if (fn.Parent == null)
            {
                return base.GetName();
            }
            return $"{fn.FullDt}[{fn.TerminalDevicePosition}]";
        }

        public override bool Match(BaseLine other)
        {
            return Match(other as TerminalLine);
        }

        public bool Match(TerminalLine other)
        {
            if (other == null)
            {
                return false;
            }

            // Fails as soon as one of other's children has no child here that is equal in FullDt,
            // TerminalPinDesignation and Level. The check runs one way: this side may have extra
            // children, so children {A,B} match other {A} but not the reverse, and an other with
            // no children always matches.
            var thisFunctions = ((Function)GetDataObject()).Children;
            if (((Function)other.GetDataObject()).Children.Any((f) => {
                    return thisFunctions.All(
                        (t) => t.FullDt != f.FullDt || t.TerminalPinDesignation != f.TerminalPinDesignation || t.Level != f.Level);
                }))
            {
                return false;
            }

            return true;
        }
    }

    [SerializedClassAttribute("TerminalLineReference")]
    public class TerminalLineReference : BaseLineReference<TerminalLine>
    {
        public TerminalLineReference() { }
        public TerminalLineReference(TerminalLine terminalLine) : base(terminalLine) { }
        /// <summary>
        /// Each conversion allocates a new reference wrapper.
        /// </summary>
        public static implicit operator TerminalLineReference(TerminalLine terminalLine)
        {
            return new TerminalLineReference(terminalLine);
        }
    }

    [SerializedClassAttribute("PinLineReferenceList")]
    public class PinLineReferenceList : List<PinLineReference>
    {
        public PinLineReferenceList() { }
        public PinLineReferenceList(int capacity) : base(capacity) { }
        public PinLineReferenceList(IEnumerable<PinLineReference> references) : base(references) { }

        /// <summary>
        /// Relies on the implicit conversion from PinLine to PinLineReference.
        /// </summary>
        public void Add(PinLine line) => base.Add(line);
    }

    [SerializedClassAttribute("TerminalLineReferenceList")]
    public class TerminalLineReferenceList : List<TerminalLineReference>
    {
        public TerminalLineReferenceList() { }
        public TerminalLineReferenceList(int capacity) : base(capacity) { }
        public TerminalLineReferenceList(IEnumerable<TerminalLineReference> references) : base(references) { }

        public void Add(TerminalLine line) => base.Add(line);
    }
}
