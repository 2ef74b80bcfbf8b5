// Stand-in for the product's native brirelix.geogram.dll and brirelix.manifold.dll (not to be had): the mesh handle
// that both libraries hand out and read (022 TinZ.FromGeogramFile reads a loaded mesh through the manifold calls).
#pragma once
#include <vector>

#define EXPORT extern "C" __attribute__((visibility("default")))

// Three coordinates a vertex, three 0-based vertex indices a triangle; status is a TinZ.ManifoldError value.
struct Mesh
{
    std::vector<double> points;
    std::vector<int> faces;
    int status = 0;
};
