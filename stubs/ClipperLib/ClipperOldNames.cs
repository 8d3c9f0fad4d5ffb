// Stand-in for the old ClipperLib names the game calls, handed on to the ParagonClipper package.
using System.Collections.Generic;

namespace ClipperLib
{
    public enum ClipType_Clipper { ctIntersection, ctUnion, ctDifference, ctXor }

    public static class ClipperOldNames
    {
        public static bool AddPolygons(this Clipper clipper, List<List<IntPoint>> polygons, PolyType polyType)
        {
            return clipper.AddPaths(polygons, polyType, true);
        }

        public static bool Execute(this Clipper clipper, ClipType_Clipper clipType, List<List<IntPoint>> solution, PolyFillType subjectFillType, PolyFillType clipFillType)
        {
            return clipper.Execute((ClipType)clipType, solution, subjectFillType, clipFillType);
        }
    }
}
