/*
 * Presents a LayerSet as a flat, indexable MineModellerGAL layer list. Count, indexing, IndexOf,
 * InsertAt and RemoveAt all work over ItemsPlusDescendents, so an index counts nested layers as
 * well as top-level ones. A flat index may name a nested layer, so insert and remove first convert
 * it into a position inside that layer's own ParentSet. AddLayer builds a new layer with a data
 * table ready for geometries and descriptions.
 */
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BrireLix.Spatial.SurveyXL
{
    public class SVUGraphicLayerList : BrireLix.Survey.MineModellerGAL.IGraphicLayerList
    {
        private Spatial.VU.LayerSet _layerSet;

        public SVUGraphicLayerList()
        {
        }

        public Spatial.VU.LayerSet LayerSet
        {
            get
            {
                return _layerSet;
            }
            set
            {
                _layerSet = value;
            }
        }

        public BrireLix.Survey.MineModellerGAL.IGraphicLayer AddLayer(string layerName)
        {
            // The table gets GRAPHIC and DESCRIPTION columns; DESCRIPTION is the column
            // SVUGraphicElement.Description reads and writes, and it is also set as the layer's
            // TextColumn.
            var l =  new Layer(_layerSet.Engine);
            l.Description = layerName;
            var dt = new DataTable();
            dt.Columns.Add("GRAPHIC", typeof(Geometry));
            dt.Columns.Add("DESCRIPTION", typeof(string));
            l.Data = dt;
            _layerSet.Add(l, false, true);
            l.TextColumn = "DESCRIPTION";
            l.FontColour = System.Drawing.Color.LightGray;
            return new SVUGraphicLayer(l);
        }

        public int AttachmentCount
        {
            get
            {
                return 0; 
            }
        }

        public BrireLix.Survey.MineModellerGAL.IGraphicLayerList AttachmentLayers(int index)
        {
            return null;
        }

        public string AttachmentName(int index)
        {
            return null;
        }

        public int Count
        {
            get
            {
                // Each call enumerates the whole tree again. The index members call ToList on the
                // same sequence, so their positions agree with Count only while the tree is
                // unchanged between calls.
                return _layerSet.ItemsPlusDescendents.Count();
            }
        }

        public int IndexOf(BrireLix.Survey.MineModellerGAL.IGraphicLayer layer)
        {
            Layer lay = (layer as SVUGraphicLayer).Layer;
            var l = _layerSet.ItemsPlusDescendents;
            return l.ToList().IndexOf(lay);
        }

        public BrireLix.Survey.MineModellerGAL.IGraphicLayer InsertAt(int index)
        {
            Layer l = new Layer(_layerSet.Engine);
            // The flat index picks the existing layer, and that layer's position in its own parent
            // decides where the new layer is inserted, so the new layer shares that parent rather
            // than this list's top level.
            Layer l1 = _layerSet.ItemsPlusDescendents.ToList()[index];
            index = l1.ParentSet.IndexOf(l1);
            l1.ParentSet.Insert(index, l, true);
            return new SVUGraphicLayer(l);
        }

        public string Prefix
        {
            get
            {
                return string.Empty;
            }
        }

        public bool Remove(BrireLix.Survey.MineModellerGAL.IGraphicLayer layer)
        {
            Layer l = (layer as SVUGraphicLayer).Layer;
            // Removes the layer from whichever set owns it, which need not be this list's own
            // LayerSet.
            return l.ParentSet.Remove(l);
        }

        public void RemoveAt(int index)
        {
            // Uses the same flat-to-local index conversion as InsertAt.
            Layer l = _layerSet.ItemsPlusDescendents.ToList()[index];
            index = l.ParentSet.IndexOf(l);
            l.ParentSet.RemoveAt(index);
        }

        public bool SupportsAddRemmove
        {
            get
            {
                return true;
            }
        }

        public bool SupportsChildren
        {
            get
            {
                return true;
            }
        }

        public BrireLix.Survey.MineModellerGAL.IGraphicLayer this[int index]
        {
            get
            {
                // Each read creates a new wrapper, so compare layers with Equals.
                return new SVUGraphicLayer(_layerSet.ItemsPlusDescendents.ToList()[index]);
            }
        }
    }
}
