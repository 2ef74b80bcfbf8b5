/*
 * Declares the contracts that model items share: a name with change notices, security with a
 * parent to defer to, a place in the calculation order with its script and last error, XML and
 * binary serialization, and editable documentation.
 */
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
        /// <summary>
        /// Index is the item's slot in the calculation list; Model.out_GetIndex assigns it from a
        /// running counter.
        /// </summary>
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

        /// <summary>
        /// DependencyNode sets this when Calculate catches an exception and clears it before each
        /// run.
        /// </summary>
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
}
