/*
 * Wraps one design-file level as a graphic layer and exposes its zero-based number, name, per-view
 * display state and prefixed full name. Per-layer source settings are stored as custom properties
 * of the active design file. Each setting is split across four slots whose names combine a key,
 * the layer's Number and a slot index. A table of data for the layer is kept in a separate stream
 * file beside the design file, in a stream named after the level number. Most members go through
 * the shared COM application, so they act on whichever design file is active when called.
 */
using System;
using System.Text;
using Bentley.Interop.MicroStationDGN;
using Bentley.MstnPlatformNET.InteropServices;
using BrireLix.Survey.MineModellerGAL;

namespace BrireLix.MineModeller.Connect.MSGAL
{
    public class GraphicLayer : IGraphicLayer
    {
        /// <summary>
        /// Wrapped level, which may be null; in that case Number gives 0, Name reads as empty and
        /// setting Name does nothing.
        /// </summary>
        private Level level;
        /// <summary>
        /// Chain of enclosing attachment names, assigned by the list that created this layer; empty
        /// for layers of the active file itself.
        /// </summary>
        private string prefix = string.Empty;
        /// <summary>
        /// Always a list with no levels, attachments or design file, so Children.Count is 0 and
        /// AddLayer on it returns null.
        /// </summary>
        private GraphicLayerList children = new GraphicLayerList(null, null, null);

        internal GraphicLayer(Level level)
        {
            this.level = level;
        }

        internal Level GetLevel()
        {
            return level;
        }

        public int Number
        {
            get
            {
                if (level == null)
                    return 0;
                // Levels are numbered from 1, so Number is zero-based: a level numbered 3 gives 2.
                // A null level also gives 0.
                return level.Number - 1;
            }
        }

        public string Name
        {
            get
            {
                if (level == null)
                    return string.Empty;
                return level.Name;
            }
            set
            {
                if (level != null)
                    level.Name = value;
            }
        }

        public string FullName
        {
            get
            {
                // With no prefix the full name is just Name; otherwise the prefix and Name are
                // joined by a separator, the same way AttachmentName builds attachment names.
                if (prefix == string.Empty)
                    return prefix + Name;
                return prefix + PropertyKeys.ResolveString(1807302399) + Name;
            }
        }

        public string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }

        public bool IsVisible(int viewNumber)
        {
            // viewNumber is zero-based but the view collection is one-based, so view 0 maps to
            // Views[1].
            return level.get_IsDisplayedInView(Utilities.ComApp.ActiveDesignFile.Views[viewNumber + 1]);
        }

        public void SetVisibility(int viewNumber, bool value)
        {
            level.set_IsDisplayedInView(Utilities.ComApp.ActiveDesignFile.Views[viewNumber + 1], value);
        }

        public IGraphicLayerList Children
        {
            get { return children; }
        }

        private string ReadCustomProperty(string name)
        {
            // Returns empty both when the property is absent and when its stored value is null.
            if (!Utilities.ComApp.ActiveDesignFile.CustomPropertyExists(name))
                return string.Empty;

            object value = Utilities.ComApp.ActiveDesignFile.GetCustomProperty(name);
            if (value == null)
                value = string.Empty;
            return value.ToString();
        }

        /// <summary>
        /// Reassembles a value written by WriteChunkedProperty: for key K and Number 2 it
        /// concatenates slots 0 to 3 of K2, each slot name joined by the separator. Returns empty
        /// when no design file is active.
        /// </summary>
        private string ReadChunkedProperty(string key)
        {
            if (Utilities.ComApp.HasActiveDesignFile)
            {
                key += Number.ToString();
                var builder = new StringBuilder();
                for (int i = 0; i < 4; i++)
                    builder.Append(ReadCustomProperty(key + PropertyKeys.ResolveString(1807302375) + i.ToString()));
                return builder.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Splits value into four slots of up to 256 characters each: a 600-character value gives
        /// 256, 256 and 88 characters and an empty fourth slot, and text past 1024 characters is
        /// not stored. Every slot is written, so a shorter value clears chunks left by a longer
        /// earlier one.
        /// </summary>
        private void WriteChunkedProperty(string key, string value)
        {
            if (Utilities.ComApp.HasActiveDesignFile)
            {
                key += Number.ToString();
                for (int i = 0; i < 4; i++)
                {
                    int start = i * 256;
                    string chunk = string.Empty;
                    if (start < value.Length)
                        chunk = value.Substring(start, Math.Min(256, value.Length - start));
                    Utilities.ComApp.ActiveDesignFile.SetCustomProperty(key + PropertyKeys.ResolveString(1807302375) + i.ToString(), chunk);
                }
            }
        }

        /// <summary>
        /// Each Source property uses its own key with the chunked store, so all five are kept per
        /// layer Number within the active design file.
        /// </summary>
        public string SourceConnectionString
        {
            get { return ReadChunkedProperty(PropertyKeys.ResolveString(1807302162)); }
            set { WriteChunkedProperty(PropertyKeys.ResolveString(1807302162), value); }
        }

        public string SourceConnectionType
        {
            get { return ReadChunkedProperty(PropertyKeys.ResolveString(1807302145)); }
            set { WriteChunkedProperty(PropertyKeys.ResolveString(1807302145), value); }
        }

        public string SourceQuery
        {
            get { return ReadChunkedProperty(PropertyKeys.ResolveString(1807302199)); }
            set { WriteChunkedProperty(PropertyKeys.ResolveString(1807302199), value); }
        }

        public string SourceIDColumn
        {
            get { return ReadChunkedProperty(PropertyKeys.ResolveString(1807302202)); }
            set { WriteChunkedProperty(PropertyKeys.ResolveString(1807302202), value); }
        }

        public string SourceLastError
        {
            get { return ReadChunkedProperty(PropertyKeys.ResolveString(1807302190)); }
            set { WriteChunkedProperty(PropertyKeys.ResolveString(1807302190), value); }
        }

        /// <summary>
        /// Layers are compared by level ID because the list indexer builds a new GraphicLayer on
        /// every access; a null or non-GraphicLayer argument gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as GraphicLayer;
            if (other == null)
                return false;
            return level.ID == other.level.ID;
        }

        private string GetDataFilePath()
        {
            // The design file's Path and Name are combined, and a fixed suffix is appended to form
            // the data file path.
            return System.IO.Path.Combine(Utilities.ComApp.ActiveDesignFile.Path, Utilities.ComApp.ActiveDesignFile.Name)
                + PropertyKeys.ResolveString(1807302239);
        }

        public System.Data.DataTable DataTable
        {
            get
            {
                string path = GetDataFilePath();
                // The stream is keyed by the one-based level number, not by the zero-based Number
                // used for custom properties.
                string streamName = level.Number.ToString();
                // Null means either that no data file exists or that the file has no stream for
                // this level.
                if (!System.IO.File.Exists(path))
                    return null;

                var table = new System.Data.DataTable();
                try
                {
                    using (var file = new BrireLix.Spatial.StreamFile.File())
                    {
                        file.Open(path);
                        if (!file.SetStream(streamName))
                            return null;

                        using (var reader = new System.IO.BinaryReader(file))
                        {
                            // Reads the whole selected stream and fills the table from those
                            // bytes.
                            BrireLix.Spatial.DataSetExtensions.FromBinary(table, reader.ReadBytes((int)file.Length));
                        }
                    }
                }
                catch
                {
                }
                // Any exception while reading is discarded, and the table is returned as filled so
                // far, possibly empty.
                return table;
            }
            set
            {
                try
                {
                    string path = GetDataFilePath();
                    string streamName = level.Number.ToString();
                    using (var file = new BrireLix.Spatial.StreamFile.File())
                    {
                        // The data file is created on the first write; otherwise the existing file
                        // is opened.
                        if (!System.IO.File.Exists(path))
                            file.Create(path, 4096);
                        else
                            file.Open(path);

                        // Adds the stream for this level, then writes the serialized table into
                        // it.
                        file.AddStream(streamName);
                        new System.IO.BinaryWriter(file).Write(BrireLix.Spatial.DataSetExtensions.ToBinary(value));
                    }
                }
                catch
                {
                    throw;
                }
            }
        }
    }
}
