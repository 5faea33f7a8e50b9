using System;
using System.Collections.Generic;

namespace Water2D_ClipperLib
{
    public struct IntPoint
    {
        public Int64 X;
        public Int64 Y;

        public IntPoint(Int64 X, Int64 Y)
        {
            this.X = X; this.Y = Y;
        }
    }

    /// <summary>
    /// An edge of a polygon being clipped.
    /// </summary>
    internal class TEdge
    {
    }

    /// <summary>
    /// A polygon in the result tree; m_Childs holds the polygons nested in it.
    /// </summary>
    public class PolyNode
    {
        internal List<PolyNode> m_Childs = new List<PolyNode>();
    }
}
