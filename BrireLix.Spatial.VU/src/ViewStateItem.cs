/*
 * Describes a tree of named view-state entries, each carrying a checked flag (true by default) and
 * a marked flag, with child entries kept in a list type that can look members up by name.
 */
namespace BrireLix.Spatial.VU
{
    public class ViewStateItem
    {
        private string _name;
        private bool _checked = true;
        private readonly ViewStateItemList _members = [];
        private bool _marked;

        public ViewStateItem()
        {
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public bool Checked
        {
            get
            {
                return _checked;
            }
            set
            {
                _checked = value;
            }
        }

        public ViewStateItemList Children => _members;

        public bool Marked
        {
            get
            {
                return _marked;
            }
            set
            {
                _marked = value;
            }
        }
    }
}

namespace BrireLix.Spatial.VU
{
    // wrapper for unmerged collections
    public class ViewStateItemList : System.Collections.Generic.List<ViewStateItem>
    {
        public ViewStateItemList() : base()
        {
        }

        /// <summary>
        /// Returns the Checked value of the first entry with this exact name, and false when no
        /// entry has it, so an absent name and an unchecked one give the same answer.
        /// </summary>
        public bool MemberSpecified(string name)
        {
            return System.Linq.Enumerable.FirstOrDefault(this, x => x.Name == name)?.Checked ?? false;
        }

        /// <summary>
        /// Returns the first entry with this exact name, or null when none matches.
        /// </summary>
        public ViewStateItem Lookup(string name)
        {
            return System.Linq.Enumerable.FirstOrDefault(this, x => x.Name == name);
        }
    }
}
