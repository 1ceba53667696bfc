/*
 * Holds a serializable list of 3D function references and a map from base line ids to the
 * reference ids assigned to them. GetMatchingFunction3D first looks a line up in the map. On a
 * miss it takes the first reference whose function part number equals the line name and whose id
 * no line has claimed yet, and records that pairing unless told not to. Clear empties the list and
 * the map together.
 */
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.Core;
using QUADATO.Harness.Core.Common;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.PlatformCore.DataModels;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    [SerializedClass("Function3DReferences")]
    public class Function3DReferences : IEnumerable<HpDFunction3DReference>
    {
        /// <summary>
        /// Owns the references themselves; the map below holds only their ids, so entries only
        /// resolve while the matching reference is in this list.
        /// </summary>
        [Serialized("References3d")]
        protected Function3DReferenceList _references = new Function3DReferenceList();

        /// <summary>
        /// Maps baseline ids to reference ids of 3D function references. Used for connecting the correct 3D function to the correct base line.
        /// </summary>
        [Serialized("baselineTo3dReferenceDictionary")]
        protected StringDict _baseLineReferenceIDs = new StringDict();

        
        public Function3DReferences()
        {
        }

        public Function3DReferences(IEnumerable<HpDFunction3DReference> references)
        {
            // Goes through Add, so null entries in the input are skipped.
            references.ForEach(Add);
        }

        /// <summary>
        /// Gets the <c>HpDEnclosureItem</c> already assigned to the given <paramref name="line"/>, or else the first
        /// unassigned one whose part number equals the name of the <paramref name="line"/>.
        /// Does not differentiate across enclosures, although this may theoretically be necessary. 
        /// </summary>
        public HpDEnclosureItem GetMatchingFunction3D(BaseLine line, bool addToUsed = true)
        {
            if (line == null)
            {
                return null;
            }

            // A key whose value is null or empty counts as unassigned and falls through to
            // matching by name.
            if (_baseLineReferenceIDs.TryGetValue(line.PersistentId, out var referenceValue) &&
                referenceValue.IsNotNullOrEmpty())
            {
                return (HpDEnclosureItem)(HpDFunction3D)_references.FirstOrDefault(reference => reference.ReferenceId == referenceValue);
            }
            else
            {
                // The ContainsValue check keeps each reference bound to at most one line: with
                // lines A and B both named "X1" and two references with part number "X1", A gets
                // the first reference and B then gets the second.
                HpDFunction3DReference reference = _references
                    .FirstOrDefault(functionReference =>
                        functionReference.GetReference()?.TryGetPartNumber() ==
                        line.GetName() &&
                        !_baseLineReferenceIDs.ContainsValue(functionReference.ReferenceId)); // not already added

                if (reference == null)
                {
                    return null;
                }

                // With addToUsed false nothing is recorded, so calling again for the same line or
                // another line of that name returns the same reference.
                if (addToUsed)
                {
                    AddToUsedReferenceIDs(line, reference);
                }

                return (HpDEnclosureItem)(HpDFunction3D)reference;
            }
        }

        public HpDEnclosureItem GetFirstMatchingFunction3D(string partNumber)
        {
            if (partNumber.IsNullOrWhiteSpace())
                return null;

            return (HpDEnclosureItem)(HpDFunction3D)_references.FirstOrDefault(functionReference =>
                functionReference.GetReference()?.TryGetPartNumber() == partNumber);
        }

        private void AddToUsedReferenceIDs(BaseLine baseLine, HpDFunction3DReference reference)
        {
            // The indexer overwrites any earlier assignment for this line instead of throwing on a
            // duplicate key.
            _baseLineReferenceIDs[baseLine.PersistentId] = reference.ReferenceId;
        }

        public IEnumerator<HpDFunction3DReference> GetEnumerator()
        {
            return _references.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(HpDFunction3DReference reference)
        {
            if (reference != null)
            {
                _references.Add(reference);
            }
        }

        public void Clear()
        {
            _references.Clear();
            // The map is cleared with the list so it holds no ids of references that were removed.
            _baseLineReferenceIDs.Clear();
        }
    }
}
