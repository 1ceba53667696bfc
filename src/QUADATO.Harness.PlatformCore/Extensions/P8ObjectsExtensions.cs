/*
 * Provides LINQ-style filters over platform functions and connections, plus conversions from 3D
 * placement data into HpD layout objects. Validity filtering is layered: connections first pass
 * the general object checks, then both ends must point at an allowed function. The 3D helpers
 * compute a placement's minimum corner, from its bounding box when available or else from its
 * eight absolute corners, and optionally scale it from millimetres to metres. They also map each
 * 3D function kind to a layout space, enclosure or enclosure item, checking the parent chain to
 * tell nested cabinets from top-level ones.
 */
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.Extensions
{
    public static class P8ObjectsExtensions
    {
        public static IEnumerable<Function> GetWireHarnessFunctions(this IEnumerable<Function> functions)
        {
            // ToList materialises the result, so later changes to the source do not affect it,
            // unlike the lazy filters below.
            return functions.Where(f => f.FunctionCategory == EDtFunctionCategoryType.EDtWireHarness).ToList();
        }

        public static IEnumerable<Function> GetCableDefintions(this IEnumerable<Function> functions)
        {
            // Keeps only top-level electric cores, those with no Parent, as cable definitions.
            return functions.Where(pFunc => pFunc.FunctionCategory == EDtFunctionCategoryType.EDtElectricCore && pFunc.Parent == null).Distinct();
        }

        public static IDictionary<string, Function> CableDefintionsByFullDt(this IEnumerable<Function> functions)
        {
            return functions.ToMultiMap(f => f.FullDt, f => f);
        }

        public static IEnumerable<T> GetOnlyValidP8Objects<T>(this IEnumerable<T> p8Objects) where T : P8ObjectBase
        {
            // An object passes only if it is not marked for deletion, sits on a page type valid
            // for HpD, and its category number is a defined FuncDefCategory.
            return p8Objects.Where(p8Object => !p8Object.MarkedForDeletion && p8Object.HasValidPageTypeForHpd && ((FuncDefCategory) p8Object.FunctionCategory).IsSupported());
        }

        public static IEnumerable<T> GetOnlyValidP8Connections<T>(this IEnumerable<T> p8Connections, List<Function> validSourceTargetFunctions) where T : Connection
        {
            // A missing end or function makes Contains test for null, which passes only if the
            // list itself holds null.
            return p8Connections.GetOnlyValidP8Objects().Where(c =>
                validSourceTargetFunctions.Contains(c.SourceConnectionEnd?.Function?.GetReference()) &&
                validSourceTargetFunctions.Contains(c.TargetConnectionEnd?.Function?.GetReference()));
        }

        public static HpDFunction3DList ToHpDFunction3DList(this IEnumerable<HpDFunction3D> functions3D)
        {
            return new HpDFunction3DList(functions3D);
        }

        public static Harness.MathLib.Point3 GetLowerLeftBackCorner(this Quadato.EplApi.DataModel.E3D.Placement3D source, bool inMeters = true)
        {
            // A non-empty bounding box supplies the minimum corner directly; the corner scan below
            // is the fallback.
            var rect = source.GetBoundingBox(true);
            if (!rect.IsEmpty)
            {
                var result = new Harness.MathLib.Point3((float)rect.X, (float)rect.Y, (float)rect.Z);
                if(inMeters)
                {
                    // Scaling by 0.001 converts millimetres to metres, e.g. an X of 1500 becomes
                    // 1.5.
                    result *= 0.001f;
                }
                return result;
            }

            var points = new[]
            {
                source.Corners.LowerLeftBackAbsolute,
                source.Corners.LowerLeftFrontAbsolute,
                source.Corners.LowerRightBackAbsolute,
                source.Corners.LowerRightFrontAbsolute,
                source.Corners.UpperLeftFrontAbsolute,
                source.Corners.UpperLeftBackAbsolute,
                source.Corners.UpperRightBackAbsolute,
                source.Corners.UpperRightFrontAbsolute
            };

            // Starting at double.MaxValue guarantees the first corner replaces every component.
            var mins = new Quadato.EplApi.Base.PointD3D(double.MaxValue, double.MaxValue, double.MaxValue);
            // Each axis is minimised independently, so for a rotated placement the result can
            // combine coordinates from different corners, e.g. X from one and Z from another.
            foreach (var p in points)
            {
                if (mins.X > p.X)
                {
                    mins.X = p.X;
                }

                if (mins.Y > p.Y)
                {
                    mins.Y = p.Y;
                }

                if (mins.Z > p.Z)
                {
                    mins.Z = p.Z;
                }
            }
            var corner = new Harness.MathLib.Point3((float)mins.X, (float)mins.Y, (float)mins.Z);
            if (inMeters)
            {
                corner *= 0.001f;
            }
            return corner;
        }

        public static HpDFunction3D ToHpDFunction3D(this Quadato.EplApi.DataModel.E3D.Function3D source)
        {
            // Case order matters: the routing and cabinet patterns must precede default, which
            // catches every other Function3D.
            switch (source)
            {
                case Quadato.EplApi.DataModel.E3D.RoutingAccessory _:
                case Quadato.EplApi.DataModel.E3D.RoutingSegment _:
                    // Routing accessories and segments produce no layout object; callers receive
                    // null for them.
                    return null;
                case Quadato.EplApi.DataModel.E3D.InstallationSpace installationSpace:
                    return new HpDLayoutSpace(installationSpace);
                case Quadato.EplApi.DataModel.E3D.Cabinet cabinet:
                {
                    // A cabinet inside another cabinet becomes an item of that enclosure; only a
                    // top-level cabinet becomes an enclosure itself.
                    if (cabinet.HasParentEnclosure())
                    {
                        return new HpDEnclosureItem(cabinet);
                    }
                    return new HpDEnclosure(cabinet);
                }
                default:
                    return new HpDEnclosureItem(source);
            }
        }

        private static bool HasParentEnclosure(this Quadato.EplApi.DataModel.E3D.Cabinet cabinet)
        {
            var parent = cabinet as Quadato.EplApi.DataModel.E3D.Placement3D;
            // The walk starts at the cabinet's parent, so the cabinet itself never counts; it
            // stops at the first Cabinet ancestor or when Parent is null.
            while ((parent = parent.Parent) != null)
            {
                if (parent is Quadato.EplApi.DataModel.E3D.Cabinet)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
