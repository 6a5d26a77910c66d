/*
 * Reads a MagicaVoxel .vox file: it checks the "VOX " magic and version, then walks chunks by id.
 * SIZE gives the model dimensions, XYZI the voxel list and RGBA a 256-entry palette packed into
 * 15-bit 5-5-5 colours; other chunks are skipped. Results are left in public fields after ReadFile
 * returns.
 */
using System.IO;

namespace Magica
{
    public struct MagicaVoxelData
    {
        public byte X, Y, Z;
        public byte Color;

        /// <summary>
        /// Each voxel is four bytes; subsampling halves coordinates by integer division, so 7
        /// becomes 3.
        /// </summary>
        internal MagicaVoxelData(BinaryReader stream, bool subsample)
        {
            X = (byte)(subsample ? (stream.ReadByte() / 2) : stream.ReadByte());
            Y = (byte)(subsample ? (stream.ReadByte() / 2) : stream.ReadByte());
            Z = (byte)(subsample ? (stream.ReadByte() / 2) : stream.ReadByte());
            Color = stream.ReadByte();
        }
    }

    public class VoxelFileReader
    {
        public string Magic;
        public int Version;

        public int SizeX;
        public int SizeY;
        public int SizeZ;

        public MagicaVoxelData[] Data;
        public ushort[] Colors;

        bool subsample;

        public void ReadFile(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            using (BinaryReader stream = new BinaryReader(fs))
                Read(stream);
        }

        void Read(BinaryReader stream)
        {
            Magic   = new string(stream.ReadChars(4));
            Version = stream.ReadInt32();

            // On a wrong magic only Magic and Version are set and no chunks are read.
            if (Magic != "VOX ")
                return;

            while (stream.BaseStream.Position < stream.BaseStream.Length)
            {
                // Chunk header: id, content size, then child-content size, which is read and
                // discarded. Child chunks that follow are read as ordinary chunks by the same
                // loop.
                char[] id      = stream.ReadChars(4);
                int    size    = stream.ReadInt32();
                        stream.ReadInt32();
                string idString = new string(id);

                switch (idString)
                {
                    case "SIZE":
                        SizeX = stream.ReadInt32();
                        SizeY = stream.ReadInt32();
                        SizeZ = stream.ReadInt32();
                        // Twelve content bytes were consumed, so any rest of the chunk is skipped,
                        // clamped to what remains in the stream.
                        stream.ReadBytes((int)System.Math.Min(size - 12, Remaining(stream)));
                        break;

                    case "XYZI":
                        int count = stream.ReadInt32();
                        // Each voxel takes four bytes, so the count is checked against the
                        // remaining bytes before the array is allocated.
                        if (count < 0 || count > Remaining(stream) / 4)
                            throw new InvalidDataException("Voxel count exceeds the available data.");

                        Data = new MagicaVoxelData[count];
                        for (int i = 0; i < Data.Length; i++)
                        {
                            Data[i] = new MagicaVoxelData(stream, subsample);
                        }

                        break;

                    case "RGBA":
                        // Exactly 256 four-byte entries are read whatever the chunk size states;
                        // alpha is read and dropped.
                        Colors = new ushort[256];
                        for (int i = 0; i < 256; i++)
                        {
                            byte r = stream.ReadByte();
                            byte g = stream.ReadByte();
                            byte b = stream.ReadByte();
                            byte a = stream.ReadByte();

                            // Keeps the top five bits per channel; for example, r=255, g=128, b=0
                            // gives 31<<10 | 16<<5 | 0 = 32256.
                            Colors[i] = (ushort)(((r >> 3) << 10) | ((g >> 3) << 5) | (b >> 3));
                        }
                        break;

                    default:
                        // Unknown chunk content is skipped, clamped so a short file ends the loop
                        // instead of reading past its end.
                        stream.ReadBytes((int)System.Math.Min(size, Remaining(stream)));
                        break;
                }
            }
        }

        static long Remaining(BinaryReader stream)
        {
            return stream.BaseStream.Length - stream.BaseStream.Position;
        }
    }
}
