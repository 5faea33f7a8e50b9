using System;
using System.Collections.Generic;

//This is a translation of the Delphi Clipper library and the naming style used here
//has retained a Pascal-ish style so that the functioning of the library is easier to
//understand by comparison with the source.

namespace Water2D_ClipperLib
{

    public class PolyTree : PolyNode
    {
        internal List<PolyNode> m_AllPolys = new List<PolyNode>();

        /// <summary>
        /// The finalizer empties the node lists.
        /// </summary>
        ~PolyTree(){Clear();}

        public void Clear()
        {
            for (int i = 0; i < m_AllPolys.Count; i++)
                m_AllPolys[i] = null;
            m_AllPolys.Clear();
            m_Childs.Clear();
        }

        public PolyNode GetFirst()
        {
            if (m_Childs.Count > 0)
                return m_Childs[0];
            else
                return null;
        }

        public int Total
        {
            get
            {
                int result = m_AllPolys.Count;
                //with negative offsets, ignore the hidden outer polygon ...
                if (result > 0 && m_Childs[0] != m_AllPolys[0]) result--;
                return result;
            }
        }
    }


    public class IntersectNode
	{
    internal TEdge Edge1, Edge2;
    internal IntPoint Pt;
	};

    public class MyIntersectNodeSort : IComparer<IntersectNode>
	{
		public int Compare(IntersectNode node1, IntersectNode node2)
		{
			// Sorts by descending Y. Example: node1.Y 5 and node2.Y 3 give -2, returning -1, so
			// node1 comes first.
			Int64 i = node2.Pt.Y - node1.Pt.Y;
			if (i > 0) return 1;
			else if (i < 0) return -1;
			else return 0;
		}
	}

    /// <summary>
    /// Holds the Y of a local minimum and its two bound edges. Next chains the minima into a singly
    /// linked list.
    /// </summary>
    internal class LocalMinima
	{
	internal Int64 Y;
    internal TEdge LeftBound;
    internal TEdge RightBound;
    internal LocalMinima Next;
	};

    /// <summary>
    /// Next chains scanbeam Y values into a singly linked list.
    /// </summary>
    internal class Scanbeam
	{
		internal Int64 Y;
    internal Scanbeam Next;
	};

	internal class OutPt
	{
		internal int Idx;
	internal IntPoint Pt;
    /// <summary>
    /// Next and Prev link neighbouring output points in both directions. Idx is the point's index.
    /// </summary>
    internal OutPt Next;
    internal OutPt Prev;
	};

    /// <summary>
    /// Pairs two output points with an offset point.
    /// </summary>
    internal class Join
	{
    internal OutPt OutPt1;
    internal OutPt OutPt2;
	internal IntPoint OffPt;
};
}
