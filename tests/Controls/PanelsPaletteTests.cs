/*
 * Writes a palette list to one file and reads it back, checking three things. A fresh list that
 * already holds a stale preset loads the file's name, extension, presets and bitmaps in place of
 * what it held. Append then adds the same presets again. A document with another root element is
 * refused.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;
using BrireLix.Spatial.Controls.Pallette;
using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>The layer editors' palettes: presets kept as one XML file, read back with their images.</summary>
	public class PanelsPaletteTests
	{
		[Fact]
		public void PaletteListSavesAndLoadsItsPresets()
		{
			string path = Path.Combine(Path.GetTempPath(), "c026b-" + Guid.NewGuid().ToString("N") + ".pal");
			try
			{
				var list = new PallatteItemList { Name = "Themes", Extension = "pal" };
				using (var bmp = new Bitmap(4, 3))
				{
					bmp.SetPixel(1, 1, Color.Red);
					list.Add(new PalletteItem { Name = "warm", Description = "red to yellow", Xml = "<Theme><Item Value=\"1\" /></Theme>", Image = bmp });
					list.Add(new PalletteItem { Name = "plain", Description = "", Xml = "" });
					list.Save(path);
				}

				var back = new PallatteItemList();
				// The stale preset shows that Load replaces the list's contents: the count of two
				// below would be three if Load appended.
				back.Add(new PalletteItem { Name = "stale" });
				back.Load(path);

				Assert.Equal("Themes", back.Name);
				Assert.Equal("pal", back.Extension);
				Assert.Equal(2, back.Count);
				Assert.Equal("warm", back[0].Name);
				Assert.Equal("red to yellow", back[0].Description);
				Assert.Equal("<Theme><Item Value=\"1\" /></Theme>", back[0].Xml);
				Assert.Equal(new Size(4, 3), back[0].Image.Size);
				Assert.Equal(Color.Red.ToArgb(), ((Bitmap)back[0].Image).GetPixel(1, 1).ToArgb());
				Assert.Null(back[1].Image);

				// Append adds the same file's presets to those already held.
				back.Append(path);
				Assert.Equal(4, back.Count);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void PaletteListRefusesAnotherDocument()
		{
			var doc = new XmlDocument();
			doc.LoadXml("<Layers><PalletteItem Name=\"x\" /></Layers>");
			var list = new PallatteItemList();
			// Assert.Throws matches the exact type, so the list must throw a plain Exception
			// rather than a subclass, and must add nothing before it throws.
			Assert.Throws<Exception>(() => list.FromXml(doc.DocumentElement));
			Assert.Empty(list);
		}
	}
}
