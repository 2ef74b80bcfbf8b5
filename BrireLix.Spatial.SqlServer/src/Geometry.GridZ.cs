/*
 * Enumerates a 3D grid as one vertex sequence, as a selector value per cell, as grid points and as
 * cell centers. Every cell walk runs x outermost and z innermost, so item (x, y, z) comes at
 * position (x*ny + y)*nz + z. All methods are iterators, so nothing is computed until the result
 * is enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrireLix.Spatial.SqlServer
{
    public sealed partial class GridZ : BoundedGeometry, IVertexEnumerable, IVertexSnapable, IList, ICollection, IEnumerable, ITypedList, IDisposable
    {
        public IEnumerable<IEnumerable<SPoint3D>> SelectSequences()
        {
            // The whole grid is given as one sequence, not one per row or layer.
            yield return this.VertexSequenceInternal();
        }

        // Returns the value produced by the selector for every cell
        public IEnumerable<Object> SelectCells(Func<Int32, Int32, Int32, Object> selector)
        {
            // Counts are read once when enumeration starts; if any count is zero, nothing is
            // yielded.
            Int32 nx = this._NX;
            Int32 ny = this._NY;
            Int32 nz = this._NZ;

            for (Int32 x = 0; x < nx; x++)
            {
                for (Int32 y = 0; y < ny; y++)
                {
                    for (Int32 z = 0; z < nz; z++)
                    {
                        yield return selector(x, y, z);
                    }
                }
            }
        }

        // Returns the grid points
        public IEnumerable<SPoint3D> SelectGridPoints()
        {
            for (Int32 x = 0; x < this._NX; x++)
            {
                for (Int32 y = 0; y < this._NY; y++)
                {
                    for (Int32 z = 0; z < this._NZ; z++)
                    {
                        yield return GetPoint(x, y, z);
                    }
                }
            }
        }

        // Returns the center of every cell
        public IEnumerable<SPoint3D> SelectCellCenters()
        {
            Int32 nx = this._NX;
            Int32 ny = this._NY;
            Int32 nz = this._NZ;

            // Starting half a step along each axis vector puts pt at the middle of cell (0,0,0),
            // so cell (1,0,2) lies at Location + 1.5Vx + 0.5Vy + 2.5Vz.
            SPoint3D pt = this._Location + this._Vx * 0.5 + this._Vy * 0.5 + this._Vz * 0.5;

            for (Int32 x = 0; x < nx; x++)
            {
                SPoint3D vx = pt + this._Vx * x;
                for (Int32 y = 0; y < ny; y++)
                {
                    SPoint3D vy = vx + this._Vy * y;
                    for (Int32 z = 0; z < nz; z++)
                    {
                        yield return vy + this._Vz * z;
                    }
                }
            }
        }
    }
}
