/*
 * Holds one dashboard's XML definition together with its name, security, annotations,
 * documentation and properties, and streams them to and from binary. Renaming raises NameChanged
 * before the new name is stored, so a keyed collection can re-key the item while its old name is
 * still readable. Read and Write must walk the fields in the same order.
 */
using System;
using System.Linq;

namespace BrireLix.QubeXL.Objects
{
    public class Dashboard : INamed, ISecurable, IDocumentable, IBinarySerialize
    {
        private string _name = string.Empty;
        private string _xml = string.Empty;
        private bool _readOnly = false;
        private QubeXLObject _parent = null;
        private Annotations _annotations = null;
        internal SecurityDescriptor _security = new SecurityDescriptor();
        private bool _modified = false;
        /// <summary>
        /// Handlers receive the dashboard and the proposed name.
        /// </summary>
        private event NameChangedDelegate _nameChangedDel = null;
        private string _documentation = string.Empty;
        private PropertyBag _properties = new PropertyBag();

        public Dashboard(string name)
        {
            _name = name;
            _annotations = new Annotations(this);
        }

        public string Name
        {
            get
            {
                return _name;
            }

            // Handlers run first, so a handler that throws, such as a keyed list rejecting a taken
            // name, leaves the old name in place.
            set
            {
                // change the name
                if (_nameChangedDel != null)
                {
                    _nameChangedDel(this, value);
                }

                _name = value;
            }
        }

        public string Xml
        {
            get
            {
                return _xml;
            }

            // Only the Xml setter sets Modified; the other setters and Read leave it alone.
            set
            {
                _xml = value;
                _modified = true;
            }
        }

        public bool Modified
        {
            get
            {
                return _modified;
            }

            set
            {
                _modified = value;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }

            set
            {
                _readOnly = value;
            }
        }

        public QubeXLObject Parent
        {
            get
            {
                return _parent;
            }

            // Stores the parent, then, when the name is not empty and the parent's Tables has no
            // entry by that name, adds this dashboard to the parent's Dashboards. A null parent
            // with a non-empty name throws.
            set
            {
                _parent = value;

                if (Name != string.Empty)
                {
                    if (!_parent.Tables.Contains(Name))
                    {
                        _parent.Dashboards.Add(this);
                    }
                }
            }
        }

        public Annotations Annotations
        {
            get
            {
                return _annotations;
            }

            set
            {
                _annotations = value;
            }
        }

        public SecurityDescriptor Security
        {
            get
            {
                return _security;
            }
        }

        public ISecurable ParentSecurityItem
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the name path by prefixing the parent's full name; for example, an unparented
        /// dashboard named Sales gives [Sales].
        /// </summary>
        public string FullName()
        {
            if (_parent == null)
            {
                return '[' + _name + ']';
            }
            else
            {
                return _parent.FullName() + '[' + _name + ']';
            }
        }

        public event NameChangedDelegate NameChanged
        {
            add
            {
                _nameChangedDel += value;
            }

            remove
            {
                _nameChangedDel -= value;
            }
        }

        public string DocumentationRtf
        {
            get
            {
                return _documentation;
            }

            // Setting the documentation needs a parent with a Model, because the owning document
            // is marked dirty.
            set
            {
                _documentation = value;

                // mark the document as dirty
                _parent.Model.Dirty = true;
            }
        }

        public bool DocumentationReadOnly
        {
            get
            {
                return false;
            }
        }

        public PropertyBag Properties
        {
            get
            {
                return _properties;
            }
        }

        /// <summary>
        /// Restores the fields in the order Write emits them; the name is assigned to the field
        /// directly, so NameChanged handlers are not told.
        /// </summary>
        public void Read(System.IO.BinaryReader r)
        {
            Security.Read(r);
            Annotations.Read(r);
            ReadOnly = r.ReadBoolean();
            _name = r.ReadString();
            _xml = r.ReadString();
            _documentation = r.ReadString();
            _properties.Read(r);
        }

        /// <summary>
        /// Writes the fields in the order Read expects.
        /// </summary>
        public void Write(System.IO.BinaryWriter w)
        {
            Security.Write(w);
            Annotations.Write(w);
            w.Write(ReadOnly);
            w.Write(_name);
            w.Write(_xml);
            w.Write(_documentation);
            _properties.Write(w);
        }
    }
}
