/*
 * Describes an external data source that can be tested and synchronized with a layer's elements.
 * It reports progress through OnProgress as a status text with a percentage, and exposes its last
 * error.
 */
using System.Collections.Generic;

namespace BrireLix.Survey.MineModellerGAL
{
    public enum SyncTypeEnum { Normal, OverwriteDatabase, OverwiteLayer };
    public delegate void ProgressDelegate(string status, int percentage);
    public interface IGraphicsSource
    {
        string Name { get; }
        string ConnectionString { get; set; }
        string QueryString { get; set; }
        string IDColumn { get; set; }
        string Test();
        void Synchronize(IGraphics graphics, IGraphicLayer layer, IEnumerable<IGraphicElement> elements, bool overwriteLayer);


        event ProgressDelegate OnProgress;
        string LastError { get; }

    }

}
