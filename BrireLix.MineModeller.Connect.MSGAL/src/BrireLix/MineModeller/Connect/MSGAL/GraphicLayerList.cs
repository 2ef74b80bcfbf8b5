/*
 * Presents a set of design-file levels as an indexed list of graphic layers, together with the
 * model's reference attachments, each of which can be opened as a nested list. Indexes are
 * zero-based and are converted to the one-based COM collections. Every access creates a fresh
 * GraphicLayer that carries this list's prefix. A nested list takes its attachment's name as
 * prefix, so full names build a chain. Only a list given a design file can add levels, and removal
 * and insertion are not supported.
 */
using System;
using Bentley.Interop.MicroStationDGN;
using BrireLix.Survey.MineModellerGAL;

namespace BrireLix.MineModeller.Connect.MSGAL
{
    public class GraphicLayerList : IGraphicLayerList
    {
        /// <summary>
        /// Any of these may be null; a null levels or attachments collection reads as a count of
        /// zero.
        /// </summary>
        private Levels levels;
        private Attachments attachments;
        private DesignFile designFile;
        private string prefix = string.Empty;

        internal GraphicLayerList(Levels levels = null, Attachments attachments = null, DesignFile designFile = null)
        {
            this.levels = levels;
            this.attachments = attachments;
            this.designFile = designFile;
        }

        public IGraphicLayer this[int index]
        {
            // Index 0 returns a wrapper for levels[1], and the layer inherits this list's prefix
            // so its FullName includes the attachment chain.
            get { return new GraphicLayer(levels[index + 1]) { Prefix = prefix }; }
        }

        public int Count
        {
            get
            {
                if (levels == null)
                    return 0;
                return levels.Count;
            }
        }

        public string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }

        public int AttachmentCount
        {
            get
            {
                if (attachments == null)
                    return 0;
                return attachments.Count;
            }
        }

        public string AttachmentName(int index)
        {
            if (prefix == string.Empty)
                return attachments[index + 1].AttachName;
            return prefix + PropertyKeys.ResolveString(1807302399) + attachments[index + 1].AttachName;
        }

        public IGraphicLayerList AttachmentLayers(int index)
        {
            Attachment attachment = attachments[index + 1];
            // Missing files or models, and attachments without levels, yield an empty list
            // instead.
            if (!attachment.IsMissingFile && !attachment.IsMissingModel && attachment.Levels.Count > 0)
            {
                // The child list uses the attachment's levels and the attachments of its file's
                // first model, with no design file, so AddLayer on it returns null.
                return new GraphicLayerList(attachment.Levels, attachment.DesignFile.Models[1].Attachments, null)
                {
                    Prefix = AttachmentName(index)
                };
            }
            return new GraphicLayerList(null, null, null);
        }

        public int IndexOf(IGraphicLayer layer)
        {
            // Returns the layer's zero-based Number instead of searching the list.
            return (layer as GraphicLayer).Number;
        }

        public bool SupportsChildren
        {
            get { return false; }
        }

        public bool SupportsAddRemmove
        {
            get { return false; }
        }

        public bool Remove(IGraphicLayer layer)
        {
            throw new NotSupportedException();
        }

        public IGraphicLayer InsertAt(int index)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public IGraphicLayer AddLayer(string layerName)
        {
            if (designFile != null)
            {
                Level level = designFile.AddNewLevel(layerName);
                // The level table is rewritten after adding so the new level is stored in the
                // file.
                designFile.RewriteLevels();
                return new GraphicLayer(level);
            }
            return null;
        }
    }
}
