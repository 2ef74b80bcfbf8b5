// Stand-in for the product's native brirelix.manifold.dll (not to be had), over Debian's CGAL: closed triangle meshes,
// their repair and their booleans. Built as libbrirelix.manifold.so, which Mono finds for
// DllImport("brirelix.manifold.dll"). Status values are 022 TinZ.ManifoldError's.
#include "mesh.h"
#include <CGAL/Exact_predicates_inexact_constructions_kernel.h>
#include <CGAL/Surface_mesh.h>
#include <CGAL/Polygon_mesh_processing/corefinement.h>
#include <CGAL/Polygon_mesh_processing/orientation.h>
#include <CGAL/Polygon_mesh_processing/orient_polygon_soup.h>
#include <CGAL/Polygon_mesh_processing/polygon_soup_to_polygon_mesh.h>
#include <CGAL/Polygon_mesh_processing/repair_polygon_soup.h>
#include <cmath>

typedef CGAL::Exact_predicates_inexact_constructions_kernel K;
typedef CGAL::Surface_mesh<K::Point_3> SM;
typedef std::vector<std::vector<std::size_t>> Polygons;
namespace PMP = CGAL::Polygon_mesh_processing;
enum { NoError = 0, NonFiniteVertex = 1, NotManifold = 2, VertexOutOfBounds = 3, InvalidConstruction = 11 };

static void toSoup(const Mesh& m, std::vector<K::Point_3>& pts, Polygons& polys)
{
    for (size_t i = 0; i + 2 < m.points.size(); i += 3)
        pts.push_back(K::Point_3(m.points[i], m.points[i + 1], m.points[i + 2]));
    for (size_t i = 0; i + 2 < m.faces.size(); i += 3)
        polys.push_back({ (size_t)m.faces[i], (size_t)m.faces[i + 1], (size_t)m.faces[i + 2] });
}

// A closed, consistently oriented triangle mesh, turned to bound its volume; false when the mesh is not one.
static bool toSurface(const Mesh& m, SM& sm)
{
    std::vector<K::Point_3> pts;
    Polygons polys;
    toSoup(m, pts, polys);
    if (!PMP::is_polygon_soup_a_polygon_mesh(polys))
        return false;
    PMP::polygon_soup_to_polygon_mesh(pts, polys, sm);
    if (!CGAL::is_closed(sm))
        return false;
    PMP::orient_to_bound_a_volume(sm);
    return true;
}

static void fromSurface(SM& sm, Mesh& m)
{
    sm.collect_garbage();
    m.points.clear();
    m.faces.clear();
    for (SM::Vertex_index v : sm.vertices())
        m.points.insert(m.points.end(), { sm.point(v).x(), sm.point(v).y(), sm.point(v).z() });
    for (SM::Face_index f : sm.faces())
        for (SM::Vertex_index v : CGAL::vertices_around_face(sm.halfedge(f), sm))
            m.faces.push_back((int)v.idx());
}

// vtxCount is the number of coordinates (x,y,z triples), faceCount the number of triangles. repair merges
// duplicate vertices, drops degenerate triangles and orients the faces alike (outwards when closed).
EXPORT Mesh* CreateManifold(int vtxCount, const double* vtces, int faceCount, const int* faces, int repair)
{
    Mesh* m = new Mesh;
    m->points.assign(vtces, vtces + vtxCount);
    m->faces.assign(faces, faces + 3 * faceCount);
    for (double d : m->points)
        if (!std::isfinite(d))
            return m->status = NonFiniteVertex, m;
    for (int i : m->faces)
        if (i < 0 || i >= vtxCount / 3)
            return m->status = VertexOutOfBounds, m;
    SM sm;
    if (repair)
    {
        std::vector<K::Point_3> pts;
        Polygons polys;
        toSoup(*m, pts, polys);
        PMP::repair_polygon_soup(pts, polys);
        PMP::orient_polygon_soup(pts, polys);
        PMP::polygon_soup_to_polygon_mesh(pts, polys, sm);
        if (CGAL::is_closed(sm))
            PMP::orient_to_bound_a_volume(sm);
        fromSurface(sm, *m);
        sm.clear();
    }
    m->status = toSurface(*m, sm) ? NoError : NotManifold;
    return m;
}

EXPORT void DeleteManifold(Mesh* m) { delete m; }

// operationType: 0 union (outside both), 1 the first less the second, 2 intersection (inside both).
EXPORT Mesh* BooleanOperationManifold(Mesh* first, Mesh* second, int operationType)
{
    if (!first || !second)
        return nullptr;
    Mesh* r = new Mesh;
    SM a, b, out;
    if (!toSurface(*first, a) || !toSurface(*second, b))
        return r->status = NotManifold, r;
    bool ok = false;
    try
    {
        if (operationType == 0)
            ok = PMP::corefine_and_compute_union(a, b, out);
        else if (operationType == 1)
            ok = PMP::corefine_and_compute_difference(a, b, out);
        else if (operationType == 2)
            ok = PMP::corefine_and_compute_intersection(a, b, out);
    }
    catch (const std::exception&)
    {
        ok = false;
    }
    if (!ok)
        return r->status = InvalidConstruction, r;
    fromSurface(out, *r);
    return r;
}

EXPORT int StatusManifold(Mesh* m) { return m ? m->status : InvalidConstruction; }
EXPORT int IsVolumeManifold(Mesh* m) { return m && m->status == NoError; }
EXPORT int ManifoldVertexCount(Mesh* m) { return m ? m->points.size() / 3 : 0; }
EXPORT int ManifoldFaceCount(Mesh* m) { return m ? m->faces.size() / 3 : 0; }

// The buffers' sizes are numbers of doubles and of indices.
EXPORT void ManifoldGeometry(Mesh* m, double* vertices, int maxVertices, int* faceVertices, int maxFaceVertices)
{
    if (!m)
        return;
    std::copy(m->points.begin(), m->points.begin() + std::min<size_t>(maxVertices, m->points.size()), vertices);
    std::copy(m->faces.begin(), m->faces.begin() + std::min<size_t>(maxFaceVertices, m->faces.size()), faceVertices);
}
