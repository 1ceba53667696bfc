/*
 * Abstract base for placement data that identifies each object by an id derived from the platform
 * string identifier. Match treats two objects as the same placement exactly when both are
 * placements and these ids are equal.
 */
using System;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.E3D;
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    /// <summary>
    /// This is just an abstraction layer for a common P8 <see cref="Placement3D"/>.
    /// </summary>
    [SerializedClass("hpdplacement3d")]
    public abstract class HpDPlacement3D : P8ObjectBase
    {
        //~Construction

        public HpDPlacement3D()
        {
        }

        public HpDPlacement3D(Placement3D source)
        {
            _uniqueIdentifier = ExtractId(source.ToStringIdentifier());
        }

        //~API

        public override bool Match(P8Datum other)
        {
            HpDPlacement3D otherPlacement = other as HpDPlacement3D;
            if (otherPlacement == null)
            {
                return false;
            }

            return _uniqueIdentifier == otherPlacement._uniqueIdentifier;
        }

        public static string ExtractId(string originalId)
        {
            // Null or empty input is returned unchanged, so callers can fall back with ?? on null.
            if (string.IsNullOrEmpty(originalId))
            {
                return originalId;
            }

            // Only ids with exactly four '/' parts are accepted; "x/12/34/y" becomes "12-34", and
            // any other count throws.
            string[] parts = originalId.Split('/');
            if (parts.Length != 4)
            {
                throw new Exception($"Id string has wrong format!");
            }

            return parts[1] + "-" + parts[2];
        }
    }
}
