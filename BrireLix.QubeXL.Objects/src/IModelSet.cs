/*
 * Declares what a model set exposes: a base path, its tables, loading and saving by file name or
 * XML, lookup of a table by reference, scanning, and removal of deleted entries.
 */
using System.Xml;
using System.Collections.Generic;



namespace BrireLix.QubeXL.Objects
{
    public interface IModelSet
    {
        string BasePath { get; set; }

        // Tables
        IEnumerable<Table> Tables { get; }

        void FromXml(string xml);
        void Load(string fileName = "Default.ModelSet");

        Table LookupTable(string tableRef);

        string ModelNameFromPath(string path);

        void RemoveDeleted();

        void Save(string fileName = "Default.ModelSet");

        void Scan(bool refreshOnly);

        string ToString();

        void ToXml(XmlWriter xw);
    }
}
