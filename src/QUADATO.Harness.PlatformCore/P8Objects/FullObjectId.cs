/*
 * Identifies a platform object by a type id and an object id, written and parsed as "type/object",
 * for example "12/345". Both default to -1, which marks a new or invalid id. An object id of -99
 * marks an artificial parent, as produced by ToFake. Equals and GetHashCode compare the two
 * numbers directly, whereas the == operator also requires both sides to be of platform origin.
 */
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.PlatformCore.Enums;
using System;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    [SerializedClass("p8idobj")]
    public class FullObjectId : IEquatable<FullObjectId>
    {
        public static implicit operator string(FullObjectId id)
        {
            return id == null ? null : id.ToString();
        }

        [NonSerialized] public const int NewOrInvalidObjectId = -1;
        [NonSerialized] public const int InvalidTypeId = -1;
        [Serialized("p8probjid")] private readonly int _p8ObjectId = NewOrInvalidObjectId;
        [Serialized("p8typeid")] private readonly int _p8TypeId = InvalidTypeId;

        /// <summary>
        /// Object id of artificial parents; ObjectIdState reports it as FakePlatformParent.
        /// </summary>
        [NonSerialized] public const int FakeParentObjectId = -99;
        public static readonly FullObjectId Invalid = new FullObjectId(InvalidTypeId, NewOrInvalidObjectId);

        public FullObjectId()
        {
        }

        public FullObjectId(int typeId, int objectId)
        {
            _p8ObjectId = objectId;
            _p8TypeId = typeId;
        }

        public FullObjectId(string fullObjectId)
        {
            // Only input with exactly two slash-separated parts is parsed; "12" or "1/2/3" leave
            // both ids at -1. A part that is not an integer resets only its own id, so "12/x"
            // gives type 12 and object -1.
            var parts = fullObjectId.Split("/".ToCharArray());
            if (parts.Length == 2)
            {
                if (!int.TryParse(parts[0], out _p8TypeId)) _p8TypeId = InvalidTypeId;
                if (!int.TryParse(parts[1], out _p8ObjectId)) _p8ObjectId = NewOrInvalidObjectId;
            }
        }

        public int P8ObjectId => _p8ObjectId;

        public int P8TypeId => _p8TypeId;

        public bool IsValid => P8ObjectId != NewOrInvalidObjectId && P8TypeId != InvalidTypeId;

        public bool IsPlatformOrigin => PlatformObjectState.PlatformOrigin == ObjectIdState;

        public bool IsArtificial => PlatformObjectState.FakePlatformParent == ObjectIdState;

        public PlatformObjectState ObjectIdState
        {
            get
            {
                // Validity is checked first, so -99 counts as fake only when the type id is valid
                // too.
                if (!IsValid)
                {
                    return PlatformObjectState.NewOrInvalid;
                }

                if (_p8ObjectId == FakeParentObjectId)
                {
                    return PlatformObjectState.FakePlatformParent;
                }

                return PlatformObjectState.PlatformOrigin;
            }
        }

        public FullObjectId ToFake()
        {
            return new FullObjectId(P8TypeId, FakeParentObjectId);
        }

        #region Comparison and Equality

        public bool Equals(FullObjectId other)
        {
            return other != null && P8TypeId == other.P8TypeId && P8ObjectId == other.P8ObjectId;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;

            return Equals((FullObjectId) obj);
        }

        public override int GetHashCode()
        {
            // Uses the same two numbers as Equals, so equal ids hash alike.
            return (_p8ObjectId * 397) ^ _p8TypeId;
        }

        public static bool operator ==(FullObjectId left, FullObjectId right)
        {
            var leftNull = Equals(null, left);
            var rightNull = Equals(null, right);
            if (leftNull || rightNull) //if one of them are null.
            {
                return rightNull == leftNull;
            }

            // Any invalid or fake id makes == false, even against an identical id. For example,
            // two Invalid instances are unequal via == but equal via Equals.
            if (!left.IsPlatformOrigin || !right.IsPlatformOrigin)
            {
                return false;
            }

            return left.P8TypeId == right.P8TypeId && left.P8ObjectId == right.P8ObjectId;
        }


        public static bool operator !=(FullObjectId left, FullObjectId right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return "{0}{1}{2}".FormatMe(P8TypeId, "/", P8ObjectId);
        }

        #endregion
    }
}
