/*
 * Checks two parts of the clipping library directly: how a PolyTree counts and hands out its
 * polygons, and how the intersection sort orders points.
 */
using Water2D_ClipperLib;
using Xunit;

/// <summary>The clipper fragment: the result tree and the intersection order.</summary>
public class ClipperTests
{
	[Fact]
	public void APolyTreeCountsLeavesOutAHiddenOuterPolygonAndIntersectionsSortByDescendingY()
	{
		var tree = new PolyTree();
		Assert.Null(tree.GetFirst());
		PolyNode outer = new PolyNode(), inner = new PolyNode();
		tree.m_AllPolys.AddRange(new[] { outer, inner });
		tree.m_Childs.Add(inner);
		// Two polygons are held, but the first is not a child, so it counts as hidden and Total
		// gives 1; once it is the first child, Total gives 2.
		Assert.Equal(1, tree.Total);
		Assert.Same(inner, tree.GetFirst());
		tree.m_Childs[0] = outer;
		Assert.Equal(2, tree.Total);
		tree.Clear();
		Assert.Equal(0, tree.Total);
		Assert.Null(tree.GetFirst());

		var sort = new MyIntersectNodeSort();
		IntersectNode low = new IntersectNode { Pt = new IntPoint(0, 3) }, high = new IntersectNode { Pt = new IntPoint(0, 5) };
		// Higher Y sorts first, so Y 5 against Y 3 gives -1.
		Assert.Equal(-1, sort.Compare(high, low));
		Assert.Equal(1, sort.Compare(low, high));
		Assert.Equal(0, sort.Compare(low, low));
	}
}
