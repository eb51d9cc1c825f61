using System;
using System.Collections.Generic;

namespace SmartPrep.Library
{
    /// <summary>
    /// A model as the 3D view places it: position in millimetres, rotation in degrees and scale,
    /// all applied about the model's origin.
    /// </summary>
    public class ThreeDModel
    {
        public Coord3D Position = new Coord3D();
        public Coord3D Rotation = new Coord3D();
        public Coord3D Scale = new Coord3D(1, 1, 1);
        public bool Selected;
    }

    /// <summary>
    /// Axis-aligned box of a placed model.
    /// </summary>
    public class BoundingBox
    {
        public Coord3D min = new Coord3D();
        public Coord3D max = new Coord3D();

        public Coord3D Size
        {
            get { return new Coord3D(max.x - min.x, max.y - min.y, max.z - min.z); }
        }

        /// <summary>
        /// True when the two boxes share volume; boxes that only touch do not intersect.
        /// </summary>
        public bool IntersectsBox(BoundingBox box)
        {
            return min.x < box.max.x && box.min.x < max.x &&
                   min.y < box.max.y && box.min.y < max.y &&
                   min.z < box.max.z && box.min.z < max.z;
        }
    }

    /// <summary>
    /// A model's mesh in its own coordinates, three corners a triangle.
    /// </summary>
    public class TriangleMesh
    {
        public List<Coord3D[]> triangles = new List<Coord3D[]>();
    }
}
