/*
 * Tests the library calls on small JSON worlds that WorldFiles writes into a fresh temp folder for
 * each test. The tests save and reload a world, merge worlds, add watermarks and read them back.
 * VoxelFileReader gets a .vox file built byte by byte. Each test checks values on disk or in the
 * loaded document.
 */
using DrareTro.WorldEditor;
using Magica;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace DrareTro.Tests
{
    // A temp folder for each test, and small .world files written into it
    public abstract class WorldFiles : IDisposable
    {
        /// <summary>
        /// A GUID under the temp path gives each test instance its own folder, so tests never read
        /// each other's files; Dispose removes it with all its contents.
        /// </summary>
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        protected WorldFiles()
        {
            Directory.CreateDirectory(Folder);
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }

        protected static string Obj(string name, int x, int size = 1, string color = "1,0,0", string material = "wood")
        {
            // Every object sits at y 1 and z 2 with no rotation and one uniform scale, so x, size,
            // colour and material are the only ways two objects can differ.
            return $"{{'n':'{name}','p':[{x},1,2],'r':[0,0,0],'s':[{size},{size},{size}],'c':[{color}],'m':'{material}'}}";
        }

        protected static string Group(params string[] objects)
        {
            return "{'n':'group','objects':[" + string.Join(",", objects) + "]}";
        }

        // A flat world with enough boxes and other objects for two "key" watermarks
        protected static string[] BoxesAndBalls()
        {
            // Box i and Ball i differ by name and each shares x only with the other kind, so the
            // 55 objects contain no duplicates.
            return Enumerable.Range(0, 25).Select(i => Obj("Box", i)).Concat(Enumerable.Range(0, 30).Select(i => Obj("Ball", i))).ToArray();
        }

        protected string Write(string name, params string[] objects)
        {
            var path = Path.Combine(Folder, name + ".world");
            // The header values here are the ones the save-and-load test checks one by one.
            var json = "{'respawn':{'p':[0,5,0],'r':90},'oceanlevel':0.5,'weather':'rain','ambient':[0.1,0.2,0.3],'valuetype':'float','objects':[" + string.Join(",", objects) + "]}";
            // Single quotes keep the C# literals readable and become JSON double quotes here, so
            // no name or value may contain a quote of its own.
            File.WriteAllText(path, json.Replace('\'', '"'));
            return path;
        }
    }

    public class LibraryTests : WorldFiles
    {
        [Fact]
        public void SaveThenLoad_KeepsTheWorld_AndHashIsMd5OfTheText()
        {
            var saved = Path.Combine(Folder, "saved.world");
            WEDocument.Load(Write("town", Obj("Box", 1), Group(Obj("Ball", 2)))).Save(saved);

            var doc = WEDocument.Load(saved);
            Assert.Equal(new double[] { 0, 5, 0 }, doc.Respawn.Position);
            Assert.Equal(90, doc.Respawn.Rotation);
            Assert.Equal(0.5, doc.OceanLevel);
            Assert.Equal("rain", doc.Weather);
            Assert.Equal(new[] { 0.1, 0.2, 0.3 }, doc.Ambient);
            Assert.Equal("float", doc.ValueType);
            // Objects[1] is the group from Group, and its first child is the Ball at x 2.
            Assert.Equal("Ball", doc.Objects[1].Objects[0].Name);
            Assert.Equal(new double[] { 2, 1, 2 }, doc.Objects[1].Objects[0].Position);

            using (var md5 = MD5.Create())
            {
                // The hash is lowercase hex MD5 of the saved file's text taken as UTF-8.
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(File.ReadAllText(saved)));
                Assert.Equal(string.Concat(hash.Select(b => b.ToString("x2"))), doc.GetFileHashCode());
            }

            var error = Assert.Throws<FileLoadException>(() => WEDocument.Load(Path.Combine(Folder, "none.world")));
            Assert.Equal("Failed to load file content.", error.Message);
        }

        [Fact]
        public void Merge_AddsClonesMovedByTheOffset()
        {
            var doc = WEDocument.Load(Write("town", Obj("Box", 1)));
            var other = Write("other", Obj("Cone", 3), Group(Obj("Ball", 2)));

            doc.Merge(other, new double[] { 10, 20, 30 });

            Assert.Equal(3, doc.Objects.Count);
            // The Cone at 3,1,2 plus the offset 10,20,30 gives 13,21,32; the Ball inside the group
            // moves too, from 2,1,2 to 12,21,32.
            Assert.Equal(new double[] { 13, 21, 32 }, doc.Objects[1].Position);
            Assert.Equal(new double[] { 12, 21, 32 }, doc.Objects[2].Objects[0].Position);
            // Merge leaves the source file unchanged on disk.
            Assert.Equal(new double[] { 3, 1, 2 }, WEDocument.Load(other).Objects[0].Position);
        }

        [Fact]
        public void Watermark_IsReadBackByAnalyze()
        {
            var doc = WEDocument.Load(Write("marked", BoxesAndBalls().Append(Group(Obj("Cone", 99))).ToArray()));

            int count = doc.AddWatermarks("key");
            var info = doc.Analyze(false, false);

            Assert.Equal(2, count);
            Assert.True(info.WatermarkDetected);
            Assert.Equal("key", info.Watermark);
            Assert.Equal(count, info.WatermarkCount);
            // 56 is the 55 flat objects plus the Cone inside the group, so the group itself is not
            // counted and the two watermarks add no objects.
            Assert.Equal(56, info.TotalObjects);
            Assert.False(WEDocument.Load(Write("plain", BoxesAndBalls())).Analyze(false, false).WatermarkDetected);
        }

        /// <summary>
        /// The file holds the magic, version 150, a SIZE chunk of 2x3x4 and an XYZI chunk with two
        /// voxels. After them come an unknown nXYZ chunk of three bytes, which the reader must
        /// skip, and a 256-entry RGBA palette.
        /// </summary>
        private string WriteVox(string magic, int voxelCount)
        {
            var path = Path.Combine(Folder, "model.vox");
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(Encoding.ASCII.GetBytes(magic));
                w.Write(150);
                w.Write(Encoding.ASCII.GetBytes("SIZE"));
                // Each int becomes four bytes: content size, child size, then the three
                // dimensions.
                w.Write(new[] { 12, 0, 2, 3, 4 }.SelectMany(BitConverter.GetBytes).ToArray());
                w.Write(Encoding.ASCII.GetBytes("XYZI"));
                w.Write(new[] { 12, 0, voxelCount }.SelectMany(BitConverter.GetBytes).ToArray());
                // Two voxels of X, Y, Z and colour index: 1,2,3,5 and 0,1,2,9.
                w.Write(new byte[] { 1, 2, 3, 5, 0, 1, 2, 9 });
                w.Write(Encoding.ASCII.GetBytes("nXYZ"));
                w.Write(new[] { 3, 0 }.SelectMany(BitConverter.GetBytes).ToArray());
                w.Write(new byte[] { 7, 7, 7 });
                w.Write(Encoding.ASCII.GetBytes("RGBA"));
                w.Write(new[] { 1024, 0 }.SelectMany(BitConverter.GetBytes).ToArray());
                w.Write(Enumerable.Range(0, 256).SelectMany(i => new byte[] { 128, 64, 255, 255 }).ToArray());
            }
            return path;
        }

        [Fact]
        public void VoxelFileReader_ReadsSizeVoxelsAndPalette()
        {
            var vox = new VoxelFileReader();
            vox.ReadFile(WriteVox("VOX ", 2));

            Assert.Equal(150, vox.Version);
            Assert.Equal(new[] { 2, 3, 4 }, new[] { vox.SizeX, vox.SizeY, vox.SizeZ });
            Assert.Equal(2, vox.Data.Length);
            Assert.Equal(new byte[] { 0, 1, 2, 9 }, new[] { vox.Data[1].X, vox.Data[1].Y, vox.Data[1].Z, vox.Data[1].Color });
            // Palette entry 128,64,255 is packed as 5 bits per channel with red highest: 128>>3 is
            // 16, 64>>3 is 8 and 255>>3 is 31, giving 16384 + 256 + 31 = 16671.
            Assert.Equal((16 << 10) | (8 << 5) | 31, vox.Colors[0]);
        }

        [Fact]
        public void VoxelFileReader_RejectsBadData()
        {
            // A count of 1000 voxels with only eight data bytes after it must throw.
            Assert.Throws<InvalidDataException>(() => new VoxelFileReader().ReadFile(WriteVox("VOX ", 1000)));

            var notVox = new VoxelFileReader();
            // With a wrong magic the reader does not throw; it stops and leaves size zero and Data
            // null.
            notVox.ReadFile(WriteVox("XOV ", 2));
            Assert.Equal(0, notVox.SizeX);
            Assert.Null(notVox.Data);
        }
    }
}
