// Stand-in for the product's native brirelix.geogram.dll (not to be had), over Debian's CGAL: 2D and 3D Delaunay
// triangulation, constrained and polygon triangulation, and mesh files. Built as libbrirelix.geogram.so, which Mono
// finds for DllImport("brirelix.geogram.dll"). Counts and index bases follow the callers in 022 and 045.
#include "mesh.h"
#include <CGAL/Exact_predicates_inexact_constructions_kernel.h>
#include <CGAL/Delaunay_triangulation_2.h>
#include <CGAL/Constrained_Delaunay_triangulation_2.h>
#include <CGAL/Triangulation_vertex_base_with_info_2.h>
#include <CGAL/Delaunay_triangulation_3.h>
#include <CGAL/Triangulation_vertex_base_with_info_3.h>
#include <CGAL/IO/polygon_soup_io.h>
#include <cstdlib>
#include <cstring>
#include <string>

typedef CGAL::Exact_predicates_inexact_constructions_kernel K;
// Position of a point in the caller's input; -1 for a point the triangulation made itself (crossing constraints).
struct Index { int i = -1; };
typedef CGAL::Triangulation_vertex_base_with_info_2<Index, K> Vb2;
typedef CGAL::Delaunay_triangulation_2<K, CGAL::Triangulation_data_structure_2<Vb2>> DT2;
typedef CGAL::Triangulation_data_structure_2<Vb2, CGAL::Constrained_triangulation_face_base_2<K>> CTds;
typedef CGAL::Constrained_Delaunay_triangulation_2<K, CTds, CGAL::Exact_predicates_tag> CDT;
typedef CGAL::Triangulation_vertex_base_with_info_3<Index, K> Vb3;
typedef CGAL::Triangulation_data_structure_3<Vb3, CGAL::Delaunay_triangulation_cell_base_3<K>> Tds3;
typedef CGAL::Delaunay_triangulation_3<K, Tds3> DT3;

// Result of Triangulate2DPoints (3 indices a facet) or Triangulate3DPoints (4 a tetrahedron).
struct Cells { std::vector<int> idx; };

// TriangulateConstrained (the bounding-box corners are points 0-3) and Triangulate2DPoly (rings only, inside kept).
struct Constrained
{
    CDT cdt;
    int next = 0;
    bool insideOnly = false;
    std::vector<std::vector<K::Point_2>> rings;
};

static std::string lastError;

static void* fail(const std::string& msg)
{
    lastError = msg;
    return nullptr;
}

static int copyOut(const std::vector<int>& from, int count, int* to)
{
    int n = std::min<int>(count, from.size());
    std::copy(from.begin(), from.begin() + n, to);
    return n;
}

static CDT::Vertex_handle insert(Constrained* t, double x, double y)
{
    CDT::Vertex_handle v = t->cdt.insert(K::Point_2(x, y));
    if (v->info().i < 0)
        v->info().i = t->next;
    t->next++;
    return v;
}

// Inserts count x,y points, each joined to the one before by a constraint; a ring also closes and is kept for inside tests.
static void addLine(Constrained* t, int count, const double* xy, bool ring)
{
    try
    {
        CDT::Vertex_handle first, prev;
        std::vector<K::Point_2> pts;
        for (int i = 0; i < count; i++)
        {
            CDT::Vertex_handle v = insert(t, xy[2 * i], xy[2 * i + 1]);
            pts.push_back(v->point());
            if (i == 0)
                first = v;
            else if (v != prev)
                t->cdt.insert_constraint(prev, v);
            prev = v;
        }
        if (ring && count > 2)
        {
            if (prev != first)
                t->cdt.insert_constraint(prev, first);
            t->rings.push_back(pts);
        }
    }
    catch (const std::exception& e)
    {
        lastError = e.what();
    }
}

// Even-odd rule over all rings: inside the outer ring and outside its holes.
static bool inside(const Constrained* t, const K::Point_2& p)
{
    bool in = false;
    for (const auto& r : t->rings)
        for (size_t i = 0, j = r.size() - 1; i < r.size(); j = i++)
            if ((r[i].y() > p.y()) != (r[j].y() > p.y()) &&
                p.x() < (r[j].x() - r[i].x()) * (p.y() - r[i].y()) / (r[j].y() - r[i].y()) + r[i].x())
                in = !in;
    return in;
}

// Facets as input indices; without full, those touching a bounding-box corner are left out.
static std::vector<int> facets(const Constrained* t, bool full)
{
    std::vector<int> out;
    for (auto f = t->cdt.finite_faces_begin(); f != t->cdt.finite_faces_end(); ++f)
    {
        int a = f->vertex(0)->info().i, b = f->vertex(1)->info().i, c = f->vertex(2)->info().i;
        int low = full ? 0 : 4;
        if (a < low || b < low || c < low)
            continue;
        if (t->insideOnly && !inside(t, CGAL::centroid(f->vertex(0)->point(), f->vertex(1)->point(), f->vertex(2)->point())))
            continue;
        out.insert(out.end(), { a, b, c });
    }
    return out;
}

// The caller's marshaller frees the returned text, so it is a malloc'd copy.
EXPORT char* TriangulateError() { return strdup(lastError.c_str()); }

// count is the number of coordinates (x,y pairs); facet indices are 0-based point positions.
EXPORT void* Triangulate2DPoints(int count, const double* xy)
{
    lastError.clear();
    if (count / 2 < 3)
        return fail("fewer than three points");
    std::vector<std::pair<K::Point_2, Index>> pts;
    for (int i = 0; i < count / 2; i++)
        pts.push_back({ K::Point_2(xy[2 * i], xy[2 * i + 1]), Index{ i } });
    DT2 dt(pts.begin(), pts.end());
    Cells* c = new Cells;
    for (auto f = dt.finite_faces_begin(); f != dt.finite_faces_end(); ++f)
        for (int j = 0; j < 3; j++)
            c->idx.push_back(f->vertex(j)->info().i);
    return c;
}

EXPORT int TriangulateFacetCount(Cells* c) { return c ? c->idx.size() / 3 : 0; }
EXPORT int TriangulateFacets(Cells* c, int count, int* out) { return c ? copyOut(c->idx, count, out) / 3 : 0; }
EXPORT void TriangulateRelease(Cells* c) { delete c; }

// count is the number of coordinates (x,y,z triples); tetrahedron indices are 0-based point positions.
EXPORT void* Triangulate3DPoints(int count, const double* xyz)
{
    lastError.clear();
    if (count / 3 < 4)
        return fail("fewer than four points");
    std::vector<std::pair<K::Point_3, Index>> pts;
    for (int i = 0; i < count / 3; i++)
        pts.push_back({ K::Point_3(xyz[3 * i], xyz[3 * i + 1], xyz[3 * i + 2]), Index{ i } });
    DT3 dt(pts.begin(), pts.end());
    Cells* c = new Cells;
    for (auto t = dt.finite_cells_begin(); t != dt.finite_cells_end(); ++t)
        for (int j = 0; j < 4; j++)
            c->idx.push_back(t->vertex(j)->info().i);
    return c;
}

EXPORT int TriangulateTetrahedronCount(Cells* c) { return c ? c->idx.size() / 4 : 0; }
EXPORT int TriangulateTetrahedra(Cells* c, int count, int* out) { return c ? copyOut(c->idx, count, out) / 4 : 0; }

// bounds: minX, minY, maxX, maxY; its corners are points 0-3, so the caller's points count from 4.
EXPORT void* TriangulateConstrained(const double* b)
{
    lastError.clear();
    Constrained* t = new Constrained;
    double corners[] = { b[0], b[1], b[2], b[1], b[2], b[3], b[0], b[3] };
    for (int i = 0; i < 4; i++)
        insert(t, corners[2 * i], corners[2 * i + 1]);
    return t;
}

// Counts below are numbers of points (x,y pairs).
EXPORT void TriangulateConstrainedAddPoints(Constrained* t, int count, const double* xy)
{
    for (int i = 0; i < count; i++)
        insert(t, xy[2 * i], xy[2 * i + 1]);
}
EXPORT void TriangulateConstrainedAddLinestring(Constrained* t, int count, const double* xy) { addLine(t, count, xy, false); }
EXPORT void TriangulateConstrainedAddRing(Constrained* t, int count, const double* xy) { addLine(t, count, xy, true); }
EXPORT void TriangulateConstrainedRemoveExteriorTriangles(Constrained* t) { t->insideOnly = true; }
EXPORT int TriangulateConstrainedFacetCount(Constrained* t) { return facets(t, false).size() / 3; }
EXPORT int TriangulateConstrainedFullFacetCount(Constrained* t) { return facets(t, true).size() / 3; }
EXPORT int TriangulateConstrainedFacets(Constrained* t, int count, int* out) { return copyOut(facets(t, true), count, out) / 3; }
EXPORT void TriangulateConstrainedRelease(Constrained* t) { delete t; }

// A polygon given by its exterior ring (count points) and then its holes: only the triangles inside are kept, with
// 0-based indices in the order the points were given. The bounds are not needed.
EXPORT void* Triangulate2DPoly(const double*, int count, const double* xy)
{
    lastError.clear();
    Constrained* t = new Constrained;
    t->insideOnly = true;
    addLine(t, count, xy, true);
    return t;
}
EXPORT void Triangulate2DPolyAddRing(Constrained* t, int count, const double* xy) { addLine(t, count, xy, true); }
EXPORT int Triangulate2DPolyFacetCount(Constrained* t) { return facets(t, true).size() / 3; }
EXPORT int Triangulate2DPolyFacets(Constrained* t, int count, int* out) { return TriangulateConstrainedFacets(t, count, out); }
EXPORT void Triangulate2DPolyRelease(Constrained* t) { delete t; }

// Counts are numbers of vertices and of triangles.
EXPORT Mesh* CreateMesh(int vtxCount, const double* vtces, int faceCount, const int* faces)
{
    Mesh* m = new Mesh;
    m->points.assign(vtces, vtces + 3 * vtxCount);
    m->faces.assign(faces, faces + 3 * faceCount);
    return m;
}
EXPORT void DeleteMesh(Mesh* m) { delete m; }

// Any format CGAL reads by the file's extension (OFF, OBJ, STL, PLY, TS); polygons are split into fans of triangles.
EXPORT Mesh* LoadMesh(const char* fileName)
{
    lastError.clear();
    std::vector<K::Point_3> pts;
    std::vector<std::vector<std::size_t>> polys;
    if (!CGAL::IO::read_polygon_soup(std::string(fileName), pts, polys))
        return (Mesh*)fail(std::string("cannot read mesh ") + fileName);
    Mesh* m = new Mesh;
    for (const auto& p : pts)
        m->points.insert(m->points.end(), { p.x(), p.y(), p.z() });
    for (const auto& f : polys)
        for (size_t i = 2; i < f.size(); i++)
            m->faces.insert(m->faces.end(), { (int)f[0], (int)f[i - 1], (int)f[i] });
    return m;
}

EXPORT void SaveMesh(Mesh* m, const char* fileName)
{
    lastError.clear();
    std::vector<K::Point_3> pts;
    std::vector<std::vector<std::size_t>> polys;
    for (size_t i = 0; i + 2 < m->points.size(); i += 3)
        pts.push_back(K::Point_3(m->points[i], m->points[i + 1], m->points[i + 2]));
    for (size_t i = 0; i + 2 < m->faces.size(); i += 3)
        polys.push_back({ (size_t)m->faces[i], (size_t)m->faces[i + 1], (size_t)m->faces[i + 2] });
    if (!CGAL::IO::write_polygon_soup(std::string(fileName), pts, polys))
        lastError = std::string("cannot write mesh ") + fileName;
}
