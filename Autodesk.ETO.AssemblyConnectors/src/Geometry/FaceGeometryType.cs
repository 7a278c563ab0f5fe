/*
 * Surface geometry kinds for faces: plane, cylinder, cone, sphere, torus, NURBS or unknown.
 */
namespace Autodesk.ETO.AssemblyConnectors.Geometry
{
    internal enum FaceGeometryType
    {
        Unknown,
        Plane,
        Cylinder,
        Cone,
        Sphere,
        Torus,
        Nurbs
    }
}
