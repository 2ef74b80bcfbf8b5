using System;
using System.IO;
using System.Xml;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.Presentation
{
    // The protection a spatial file carries for its opener (044 dxSpatialScene.OpenSpatialFile asks VerifyPasswordForm's password
    // and checks it with LayerSet.CheckPassword; an expired file is emptied). The file's layers are written and read as the scene
    // file does (LayerSet.WriteXML / ReadXML); the scene itself stays behind its licence.
    public class PresentationProtectionTests
    {
        static LayerSet PresentationReadBack(LayerSet saved)
        {
            var text = new StringWriter();
            using (XmlWriter xw = XmlWriter.Create(text))
                saved.WriteXML(xw, true);
            var doc = new XmlDocument();
            doc.LoadXml(text.ToString());
            var read = new LayerSet(new SceneManager(), null);
            read.ReadXML(doc.DocumentElement);
            return read;
        }

        [Fact]
        public void AProtectedFileRefusesAWrongPasswordAfterItIsSavedAndRead()
        {
            var published = new LayerSet(new SceneManager(), null);
            published.SetPassword("s3cret");
            published.HasExpiry = true;
            published.ExpiryDate = new DateTime(2020, 5, 31);

            LayerSet opened = PresentationReadBack(published);

            Assert.True(opened.HasPassword);
            Assert.False(opened.CheckPassword("S3CRET"));
            Assert.False(opened.CheckPassword(""));
            Assert.True(opened.CheckPassword("s3cret"));
            Assert.True(opened.HasExpiry);
            Assert.True(DateTime.Today > opened.ExpiryDate);
        }

        [Fact]
        public void AnUnprotectedFileOpensWithoutAPasswordOrExpiry()
        {
            LayerSet opened = PresentationReadBack(new LayerSet(new SceneManager(), null));

            Assert.False(opened.HasPassword);
            Assert.True(opened.CheckPassword(null));
            Assert.False(opened.HasExpiry);
        }
    }
}
