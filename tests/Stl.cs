/*
 * Builds the 12 triangles of an axis-aligned box and writes them under App.Folder as an ASCII or
 * binary STL. Body is public so a scene file can embed a binary STL body.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SmartPrep.Tests
{
    /// <summary>
    /// STL files of boxes, written as ASCII or binary.
    /// </summary>
    static class Stl
    {
        /// <summary>
        /// Corner indices for the six faces; Box's loop order gives a corner the index 4·xi + 2·yi
        /// + zi, so {0, 1, 3, 2} is the low-x side.
        /// </summary>
        static readonly int[][] faces = { new[] { 0, 1, 3, 2 }, new[] { 4, 6, 7, 5 }, new[] { 0, 4, 5, 1 }, new[] { 2, 3, 7, 6 }, new[] { 0, 2, 6, 4 }, new[] { 1, 5, 7, 3 } };

        public static List<float[]> Box(float width, float depth, float height)
        {
            List<float[]> corners = new List<float[]>();
            // Corners are shifted by (3, −7, 11), so Box(20, 30, 10) spans x 3..23, y −7..23, z
            // 11..21, and a loader must move it onto the bed itself.
            foreach (float x in new[] { 0, width })
                foreach (float y in new[] { 0, depth })
                    foreach (float z in new[] { 0, height })
                        corners.Add(new[] { x + 3, y - 7, z + 11 });
            List<float[]> triangles = new List<float[]>();
            // Each quad is split along its first-to-third diagonal into two triangles, giving 12,
            // each flattened to nine floats.
            foreach (int[] f in faces)
                foreach (int[] t in new[] { new[] { f[0], f[1], f[2] }, new[] { f[0], f[2], f[3] } })
                    triangles.Add(new[] { corners[t[0]][0], corners[t[0]][1], corners[t[0]][2], corners[t[1]][0], corners[t[1]][1], corners[t[1]][2], corners[t[2]][0], corners[t[2]][1], corners[t[2]][2] });
            return triangles;
        }

        public static string Ascii(string name, List<float[]> triangles)
        {
            StringBuilder text = new StringBuilder("solid box\n");
            // Invariant culture keeps a dot as the decimal point in every locale; normals are
            // written as zero.
            foreach (float[] t in triangles)
                text.AppendFormat(System.Globalization.CultureInfo.InvariantCulture,
                    " facet normal 0 0 0\n  outer loop\n   vertex {0} {1} {2}\n   vertex {3} {4} {5}\n   vertex {6} {7} {8}\n  endloop\n endfacet\n",
                    t[0], t[1], t[2], t[3], t[4], t[5], t[6], t[7], t[8]);
            string file = Path.Combine(App.Folder, name);
            File.WriteAllText(file, text.Append("endsolid box\n").ToString());
            return file;
        }

        public static string Binary(string name, List<float[]> triangles)
        {
            string file = Path.Combine(App.Folder, name);
            using (BinaryWriter writer = new BinaryWriter(File.Create(file)))
            {
                // An 80-byte zeroed header precedes the body.
                writer.Write(new byte[80]);
                Body(writer, triangles);
            }
            return file;
        }

        /// <summary>
        /// A binary STL's body: the count, then normal, corners and attribute a triangle.
        /// </summary>
        public static void Body(BinaryWriter writer, List<float[]> triangles)
        {
            // The count takes 4 bytes, then each triangle takes 50: a zero normal of 12, nine
            // floats of 36 and a 2-byte attribute. One box is 604 bytes, or 684 with the header.
            writer.Write((uint)triangles.Count);
            foreach (float[] t in triangles)
            {
                writer.Write(new byte[12]);
                foreach (float value in t)
                    writer.Write(value);
                writer.Write((ushort)0);
            }
        }
    }
}
