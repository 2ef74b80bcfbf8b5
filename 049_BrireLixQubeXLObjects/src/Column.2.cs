using Microsoft.Data.Analysis;
using BrireLix.Spatial;
using BrireLix.Spatial.Tabular;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;


namespace BrireLix.QubeXL.Objects
{
    public delegate void NameChangedDelegate(object sender, string newName);


    public interface INamed
    {
        string Name { get; }
        event NameChangedDelegate NameChanged;
    }

    public interface ISecurable
    {
        SecurityDescriptor Security { get; }

        ISecurable ParentSecurityItem { get; }
    }


    public interface IDependencyItem
    {
        int Index { get; set; }
        int NewIndex { get; set; }
        bool Changed { get; set; }

        void Calculate();

        string Name { get; }

        string FullParentName { get; }

        Script Script { get; }

        IDependencyItem ParentItem { get; }

        bool ReadOnly { get; set; }

        string Source { get; set; }

        Exception CalculationException { get; }
    }


    internal interface XmlSerialize
    {
        XmlNode ToXmlNode(XmlNode parentNode);

        void FromXmlNode(XmlNode node);
    }
    
    public interface IDocumentable
    {
        string DocumentationRtf { get; set; }

        bool DocumentationReadOnly { get; }
    }

    public interface IBinarySerialize
    {
        void Read(BinaryReader r);

        void Write(BinaryWriter w);
    }


    public partial class Column : INamed, ISecurable, IDependencyItem, IDocumentable, IBinarySerialize, IColumn
    {
        /// <summary>
        /// Distinct values are computed once with ValueCounts and then cached in _members.
        /// </summary>
        public IEnumerable<object> Members
        {
            get
            {
                if (_members == null)
                {
                    _members = Data.ValueCounts();
                }
                foreach (var item in _members.Columns[0])
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Both bounds are inclusive, and every member must implement IComparable, otherwise the
        /// cast throws.
        /// </summary>
        public IEnumerable<object> MembersInRange(object minimum, object maximum)
        {
            foreach (var item in Members)
            {
                var comparable = (IComparable)item;
                if (comparable.CompareTo(minimum) < 0 || comparable.CompareTo(maximum) > 0)
                    continue;
                yield return item;
            }
        }
    }
}
