/*
 * Holds a node's integer id, its X and Y coordinates, and a list of links that the constructor
 * creates empty. Links has no setter but returns the live list, so callers add and remove a node's
 * links through it.
 */
using System.Collections.Generic;

namespace BrireLix.Spatial.RoutingDB;
    public class NodeInfo
    {
        private int node;
        private float x;
        private float y;
        private List<LinkInfo> links;

        public NodeInfo()
        {
            links = new List<LinkInfo>();
        }

        public int Node
        {
            get
            {
                return node;
            }
            set
            {
                node = value;
            }
        }

        public float X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        public float Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        public IList<LinkInfo> Links
        {
            get
            {
                return links;
            }
        }
    }
