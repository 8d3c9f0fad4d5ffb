// Stand-in for the old ClipperLib name the game calls, handed on to the ParagonClipper package.
using System.Collections.Generic;

namespace ClipperLib
{
    public static class ClipperOldNames
    {
        public static bool AddPolygons(this Clipper clipper, List<List<IntPoint>> polygons, PolyType polyType)
        {
            return clipper.AddPaths(polygons, polyType, true);
        }
    }
}
