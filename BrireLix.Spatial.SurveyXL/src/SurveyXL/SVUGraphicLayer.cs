/*
 * Adapts a Spatial.VU Layer to the MineModellerGAL layer interface, mostly by passing each
 * property straight to the wrapped layer. Names come from the layer's descriptions, the table,
 * connection string and query from its data-source fields, and visibility from its single Visible
 * flag. Children wraps the child set in a new SVUGraphicLayerList on each read. Equals treats two
 * wrappers as equal when they hold the same layer, which lets separately created wrappers be
 * compared.
 */
using BrireLix.Spatial.VU;
using System.Data;

namespace BrireLix.Spatial.SurveyXL
{
    public class SVUGraphicLayer : BrireLix.Survey.MineModellerGAL.IGraphicLayer
    {
        /// <summary>
        /// All members act on this layer; replacing it through the Layer setter redirects all of
        /// them.
        /// </summary>
        private Spatial.VU.Layer _layer;

        public SVUGraphicLayer(Spatial.VU.Layer layer)
        {
            _layer = layer;
        }

        public Spatial.VU.Layer Layer
        {
            get
            {
                return _layer;
            }
            set
            {
                _layer = value;
            }
        }


        public BrireLix.Survey.MineModellerGAL.IGraphicLayerList Children
        {
            get
            {
                return new SVUGraphicLayerList() { LayerSet = _layer.Children };
            }
        }

        public string FullName
        {
            get
            {
                // FullName and Name both return IndentedDescription, while Prefix returns the
                // plain Description, so a Name that is set reads back in its indented form.
                return _layer.IndentedDescription; 
            }
        }

        public bool IsVisible(int viewNumber)
        {
            return _layer.Visible; // We only use the one set of attributes.
        }

        public string Name
        {
            get
            {
                return _layer.IndentedDescription;
            }
            set
            {
                _layer.Description = value;
            }
        }

        public int Number
        {
            get
            {
                return 0;
            }
        }

        public string Prefix
        {
            get
            {
                return _layer.Description;
            }
        }

        public DataTable DataTable
        {
            get
            {
                // The as cast gives null, rather than throwing, when the layer's Data holds some
                // other kind of object.
                return _layer.Data as DataTable;
            }
            set
            {
                _layer.Data = value;
            }
        }

        public string SourceConnectionString
        {
            get
            {
                return _layer.ConnectionString;
            }
            set
            {
                _layer.ConnectionString = value;
            }
        }

        public string SourceConnectionType
        {
            get
            {
                return "OLEDB";
            }
            set
            {
                return;
            }
        }

        public string SourceQuery
        {
            get
            {
                return _layer.CommandText;
            }
            set
            {
                _layer.CommandText = value;
            }
        }

        public string SourceLastError
        {
            get
            {
                // The null-conditional operator yields null when the loader has recorded no error.
                return _layer.Loader.Error?.Message;
            }
            set
            {
                return;
            }
        }

        public string SourceIDColumn
        {
            get
            {
                return string.Empty;
            }
            set
            {
                return;
            }
        }

        public void SetVisibility(int viewNumber, bool value)
        {
            // One flag serves every view, so hiding the layer for one view number hides it in all
            // of them.
            _layer.Visible = value;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SVUGraphicLayer l))
            {
                return false;
            }
            return l.Layer == _layer;
        }
    }
}
