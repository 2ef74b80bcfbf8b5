// Stand-in for LASzip.Net (the managed LASzip port, not served): reads uncompressed LAS 1.0-1.4 files (header bounds, point count,
// scaled coordinates, classification). Compressed LAZ files are refused with an error, as the compressor is not here.
// Only the members that 040's LasFileLayerLoader calls.
using System;
using System.IO;

namespace LASzip.Net
{
    public class laszip_header
    {
        public uint number_of_point_records;
        public double min_x, min_y, min_z, max_x, max_y, max_z;
        public double x_scale_factor, y_scale_factor, z_scale_factor;
        public double x_offset, y_offset, z_offset;
        public byte point_data_format;
        public ushort point_data_record_length;
        public uint offset_to_point_data;
    }

    public class laszip_point
    {
        public int X, Y, Z;
        public byte classification;
    }

    public class laszip
    {
        private BinaryReader reader;
        private byte[] record;

        public laszip_header header { get; } = new laszip_header();
        public laszip_point point { get; } = new laszip_point();
        public string error { get; private set; }

        /// <summary>Opens a LAS file and reads its header; 0 on success, else 1 with the reason in error.</summary>
        public int open_reader(string file_name, out bool is_compressed)
        {
            is_compressed = false;
            try
            {
                reader = new BinaryReader(File.OpenRead(file_name));
                if (new string(reader.ReadChars(4)) != "LASF")
                    return Fail("not a LAS file (no LASF signature)");
                reader.BaseStream.Position = 25;
                byte versionMinor = reader.ReadByte();
                reader.BaseStream.Position = 96;
                header.offset_to_point_data = reader.ReadUInt32();
                reader.BaseStream.Position = 104;
                byte format = reader.ReadByte();
                // The compressor marks a LAZ file by setting the two top bits of the point format.
                is_compressed = (format & 0xC0) != 0;
                if (is_compressed)
                    return Fail("compressed LAZ files cannot be read here");
                header.point_data_format = format;
                header.point_data_record_length = reader.ReadUInt16();
                header.number_of_point_records = reader.ReadUInt32();
                reader.BaseStream.Position = 131;
                header.x_scale_factor = reader.ReadDouble(); header.y_scale_factor = reader.ReadDouble(); header.z_scale_factor = reader.ReadDouble();
                header.x_offset = reader.ReadDouble(); header.y_offset = reader.ReadDouble(); header.z_offset = reader.ReadDouble();
                header.max_x = reader.ReadDouble(); header.min_x = reader.ReadDouble();
                header.max_y = reader.ReadDouble(); header.min_y = reader.ReadDouble();
                header.max_z = reader.ReadDouble(); header.min_z = reader.ReadDouble();
                if (versionMinor >= 4 && header.number_of_point_records == 0 && reader.BaseStream.Length >= 255)
                {
                    reader.BaseStream.Position = 247;
                    header.number_of_point_records = (uint)reader.ReadUInt64();
                }
                reader.BaseStream.Position = header.offset_to_point_data;
                record = new byte[header.point_data_record_length];
                return 0;
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>Reads the next point record.</summary>
        public int read_point()
        {
            if (reader.Read(record, 0, record.Length) != record.Length)
                return Fail("the file ends before its last point");
            point.X = BitConverter.ToInt32(record, 0);
            point.Y = BitConverter.ToInt32(record, 4);
            point.Z = BitConverter.ToInt32(record, 8);
            // Formats 0-5 keep a 5-bit class in byte 15; formats 6-10 a full byte at 16.
            point.classification = header.point_data_format >= 6 ? record[16] : (byte)(record[15] & 0x1F);
            return 0;
        }

        /// <summary>The current point's x, y and z, scaled and offset as the header says.</summary>
        public int get_coordinates(double[] coordinates)
        {
            coordinates[0] = point.X * header.x_scale_factor + header.x_offset;
            coordinates[1] = point.Y * header.y_scale_factor + header.y_offset;
            coordinates[2] = point.Z * header.z_scale_factor + header.z_offset;
            return 0;
        }

        public int close_reader()
        {
            reader?.Dispose();
            reader = null;
            return 0;
        }

        private int Fail(string message)
        {
            error = message;
            close_reader();
            return 1;
        }
    }
}
