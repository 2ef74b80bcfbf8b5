using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Diagnostics.CodeAnalysis;

namespace BrireLix.Spatial.VU.Utils
{
    public class MicrostationColorTableReader
    {
        private int[] _colorsarg;
        public MicrostationColorTableReader()
        {
        }
        [SuppressMessage("Performance", "CA1819:Properties should not return arrays", Justification = "Legacy constraint")]
        public int[] Colors
        {
            get { return _colorsarg; }
        }
        public List<Color> GetColors(string filepath)
        {
            return GetColors(filepath, out _colorsarg);
        }
        /// <summary>
        /// Reads the file as a packed list of 3-byte colors. The first byte of each triple is red,
        /// the second green and the third blue. The returned list and colors are in file order.
        /// </summary>
        private List<Color> GetColors(string dgnFilePath, out int[] colors)
        {

            int index;  // Declare counter to color table

            // This routine opens up the CTB file and reads in the information of the colors
            // used in the drawing.
            List<Color> colorsArray = [];
            // Room for 256 entries only, so a file longer than 768 bytes throws
            // IndexOutOfRangeException when its 257th color is stored.
            colors = new int[256];

            BinaryReader aFile = new BinaryReader(File.Open(dgnFilePath, FileMode.Open));

            try
            {
                //translates file into bytes
                byte[] temp = new byte[aFile.BaseStream.Length];
                temp = aFile.ReadBytes(temp.Length);
                // this is used to take the bytes and reorder them into into an properlly set up Int32 for
                // BITConverter class.
                byte[] byte4 = new byte[4];

                for (index = 0; index < temp.Length; index++)
                {
                    // Each 3 bytes fill the low three bytes of a little-endian Int32; the fourth
                    // byte stays zero. Bytes 10, 20, 30 give 0x001E140A.
                    byte4[index % 3] = temp[index];
                    if (index % 3 == 2)
                    {
                        int iColor;
                        using (BinaryReader colorReader = new BinaryReader(new MemoryStream(byte4)))
                        {
                            iColor = colorReader.ReadInt32();
                        }
                        colors[index / 3] = iColor;
                        var Red = 0;
                        var Green = 0;
                        var Blue = 0;
                        MicrostationColorTableReader.GetRGB(iColor, out Red, out Green, out Blue);
                        colorsArray.Add(Color.FromArgb(Red, Green, Blue));
                    }
                }
            }
            catch (FieldAccessException)
            {
            }
            finally
            {
                aFile.Close();
            }
            aFile.Close();
            return colorsArray;
        }
        /// <summary>
        /// Splits a packed color value into its red, green and blue components.
        /// </summary>
        /// <param name="iColor">The packed color value.</param>
        /// <param name="red">The red component.</param>
        /// <param name="green">The green component.</param>
        /// <param name="blue">The blue component.</param>
        public static void GetRGB(long iColor, out int red, out int green, out int blue)
        {
            // Takes the value apart in base 256, low byte first. 0x001E140A gives red 10, green 20
            // and blue 30.
            var width = 256;
            var iRed = iColor % width;
            red = (int)iRed;
            iColor = iColor / width;
            var iGreen = iColor % width;
            green = (int)iGreen;
            iColor = iColor / width;
            var iBlue = iColor % width;
            blue = (int)iBlue;
        }
    }
}
