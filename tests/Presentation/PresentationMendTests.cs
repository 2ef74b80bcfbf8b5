using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using BrireLix.Spatial.Presentation;
using Xunit;

namespace BrireLix.Tests.Presentation
{
    // Issue 86: the viewer's open-file table and the name a loaded file's layer gets.
    [Collection("WinForms")]
    public class PresentationMendTests
    {
        [Fact]
        public void AnEntryWithSeveralPatternsMatchesOnlyAtTheEndOfThePath()
        {
            var saved = Loading.Sources.ToArray();
            try
            {
                Loading.Sources.Clear();
                var text = new Loading.SourceEntry("*.csv;*.txt", "Text", null, null);
                Loading.Sources.Add(text);

                Assert.Equal(new[] { text }, Loading.MatchingSources("/data/points.csv"));
                Assert.Empty(Loading.MatchingSources("/data/points.csv.bak"));
            }
            finally
            {
                Loading.Sources.Clear();
                Loading.Sources.AddRange(saved);
            }
        }

        [Fact]
        public void AFileWithoutExtensionIsNamedAfterItsFileName()
        {
            var scene = (dxSpatialScene)FormatterServices.GetUninitializedObject(typeof(dxSpatialScene));
            MethodInfo name = typeof(dxSpatialScene).GetMethod("GetLayerDisplayName", BindingFlags.NonPublic | BindingFlags.Instance);

            Assert.Equal("road lines", name.Invoke(scene, new object[] { "C:\\data\\road_lines.shp" }));
            Assert.Equal("drill holes", name.Invoke(scene, new object[] { "C:\\data\\drill_holes" }));
        }
    }
}
