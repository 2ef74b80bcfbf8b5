using System.Collections.Generic;
using System.Linq;

namespace BrireLix.QubeXL.Objects
{
    public partial class ObjectCollection
    {
        /// <summary>The tables of the objects in this collection.</summary>
        public IEnumerable<Table> Tables => this.SelectMany(o => o.Tables.Cast<Table>());

        /// <summary>Moves the collection and its objects to another model.</summary>
        internal void ModelSetter(Model model)
        {
            m_model = model;
            foreach (var obj in this)
                obj.Model = model;
        }
    }
}
