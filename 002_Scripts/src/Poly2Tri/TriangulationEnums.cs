/*
 * Declares triangulation enums; DTSweep is the only algorithm value, so
 * default(TriangulationAlgorithm) is DTSweep.
 */
namespace Poly2Tri
{
    public enum Orientation
    {
        CW,
        CCW,
        Collinear
    }

    public enum TriangulationAlgorithm
    {
        DTSweep
    }

    public enum TriangulationMode
    {
        Unconstrained,
        Constrained,
        Polygon
    }
}
