/*
 * Example of the library's public calls: merges two worlds, flattens and watermarks the result,
 * analyses and saves it beside the first file, then reads a .vox file.
 */
using DrareTro.WorldEditor;
using Magica;
using System;

namespace WorldExample
{
    static class Program
    {
        /// <summary>
        /// Returns 1 for wrong arguments and 0 after a full run.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("usage: WorldExample.exe <first.world> <second.world> <model.vox>");
                return 1;
            }

            var world = WEDocument.Load(args[0]);
            Console.WriteLine("hash: {0}", world.GetFileHashCode());
            // Objects of the second world are added as copies with the offset added to their
            // positions, so here each lands 10 further along x.
            world.Merge(args[1], new double[] { 10, 0, 0 });
            Console.WriteLine("removed groups: {0}", world.RemoveAllGroups(true));
            Console.WriteLine("watermarks: {0}", world.AddWatermarks("key"));

            var info = world.Analyze(false, true);
            Console.WriteLine("{0} objects, {1} groups, {2} duplicates, {3} unique, {4} zero size", info.TotalObjects, info.TotalGroups, info.DuplicateObjects, info.UniqueObjects, info.ZeroSizeObjects);
            Console.WriteLine("watermark: '{0}' x {1}", info.Watermark, info.WatermarkCount);

            // Cuts the last six characters, the length of ".world", so "a.world" gives
            // "a_merged.world"; any other ending loses six characters of the name.
            var output = args[0].Substring(0, args[0].Length - 6) + "_merged.world";
            world.Save(output);
            Console.WriteLine("saved: {0}", output);

            var vox = new VoxelFileReader();
            vox.ReadFile(args[2]);
            // The null guards cover a file with the wrong magic, after which the reader leaves
            // Data null.
            Console.WriteLine("{0} version {1}, size {2}x{3}x{4}, {5} voxels, first colour {6}", vox.Magic, vox.Version, vox.SizeX, vox.SizeY, vox.SizeZ, vox.Data?.Length ?? 0, vox.Colors?[0]);
            return 0;
        }
    }
}
