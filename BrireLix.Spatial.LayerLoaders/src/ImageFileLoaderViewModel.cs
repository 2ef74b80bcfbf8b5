/*
 * Lists the raster files found at a path and reads each one's band count, pixel size, description
 * and projection through GDAL, yielding one InfoRecord per file. A directory is searched without
 * its subdirectories, once for each file pattern. Each match is then fed back through the same
 * method, where the file branch reads it. A file that matches more than one pattern is therefore
 * reported once per pattern, and a path that is neither a directory nor an existing file yields
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.ComponentModel;
using OSGeo.GDAL;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
    public delegate void RetrieverProgressEventHandler(object sender, RetrieverProgressArgs ea);
    public delegate void RetrieverDoneEventHandler(object sender, RetrieverDoneArgs ea);

    public partial class ImageFileLayerLoader : ILayerLoader, IDisposable, IRaster
    {
        /// <summary>
        /// Metadata about an image file
        /// </summary>
        public partial class InfoRecord
        {

            /// <summary>
            /// Convert a path into a list of all files
            /// </summary>
            /// <param name="path"></param>
            /// <returns></returns>
            internal static IEnumerable<InfoRecord> FromPath(string path)
            {
                if (Directory.Exists(path))
                {
                    foreach (var p in ImageFilePatterns)
                    {
                        foreach (var f in Directory.GetFiles(path, p))
                        {
                            // Each f is an existing file, so this recursive call always takes the
                            // File.Exists branch and yields exactly one record.
                            foreach (var m in FromPath(f))
                                yield return m;
                        }
                    }
                }
                else if (File.Exists(path))
                {
                    // The enumeration is lazy, so GDAL opens a file only when the caller asks for
                    // its record. The dataset stays open until the caller moves to the next item
                    // or disposes the enumerator.
                    using (var read = Gdal.Open(path, Access.GA_ReadOnly))
                    {
                        yield return new InfoRecord()
                        {
                            Path = path,
                            Bands = read.RasterCount,
                            Height = read.RasterYSize,
                            Width = read.RasterXSize,
                            Description = read.GetDescription(),
                            Projection = read.GetProjection()
                        };
                    }
                }
            }
        }
    }
}
