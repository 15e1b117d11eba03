/*
 * Checks Module1's rectangle and point helpers with coordinates up to 40000, above the signed
 * 16-bit range, and expects those values back unchanged. Area and perimeter come from edge
 * differences, containment and intersection count shared edges, and extending grows a rectangle to
 * the bounding box of both. The comparators are checked on each axis, both directly and through
 * the forms that read an axis int placed before the rectangle.
 */
using Xunit;

public unsafe class GeometryTests
{
	[Fact]
	public void RectanglesMeasureContainIntersectAndExtend()
	{
		Rect16 a, b;
		Point16 p, q;
		Module1.InitRect(&a, 2, 3, 5, 7);
		// (5 - 2) * (7 - 3) = 12, and 2 * (3 + 4) = 14.
		Assert.Equal(12.0, Module1.RectArea(&a));
		Assert.Equal(14.0, Module1.RectPerimeter(&a));
		Module1.RectCenter(&a, &p);
		// (2 + 5) / 2 = 3.5 comes out as 3; (3 + 7) / 2 = 5.
		Assert.Equal(3, Module1.PointX(&p));
		Assert.Equal(5, Module1.PointY(&p));

		// Points on the edges, such as both corners, count as inside.
		Assert.True(Module1.RectContains(&a, Module1.InitPoint(&q, 5, 7)));
		Assert.True(Module1.RectContains(&a, Module1.InitPoint(&q, 2, 3)));
		Assert.False(Module1.RectContains(&a, Module1.InitPoint(&q, 6, 7)));
		Assert.False(Module1.RectContains(&a, Module1.InitPoint(&q, 5, 8)));
		Assert.False(Module1.RectContains(&a, Module1.InitPoint(&q, 3, 2)));

		// Touching only at the corner (5, 7) counts as intersecting.
		Assert.True(Module1.RectIntersects(&a, Module1.InitRect(&b, 5, 7, 40000, 9)));
		Assert.True(Module1.RectIntersects(&a, Module1.InitRect(&b, 0, 0, 2, 3)));
		Assert.False(Module1.RectIntersects(&a, Module1.InitRect(&b, 6, 0, 40000, 2)));
		Assert.False(Module1.RectIntersects(&a, Module1.InitRect(&b, 0, 8, 9, 9)));

		// b is (0, 8)-(9, 9) from the last check, so a becomes (0, 3)-(9, 9).
		Module1.RectExtend(&a, &b);
		Assert.Equal(0, Module1.RectXMin(&a));
		Assert.Equal(3, Module1.RectYMin(&a));
		Assert.Equal(9, Module1.RectXMax(&a));
		Assert.Equal(9, Module1.RectYMax(&a));
		Module1.RectXMax(&a, 40000);
		// (1, 1)-(2, 2) lowers only the minimum y to 1; the maximum x stays 40000.
		Module1.RectExtend(&a, Module1.InitRect(&b, 1, 1, 2, 2));
		Module1.RectMinCorner(&a, &p);
		Module1.RectMaxCorner(&a, &q);
		Assert.Equal(0, Module1.PointX(&p));
		Assert.Equal(1, Module1.PointY(&p));
		Assert.Equal(40000, Module1.PointX(&q));
		Assert.Equal(9, Module1.PointY(&q));
		// 39999 * 9 must come out exactly, with no 16-bit wrap.
		Assert.Equal(39999.0 * 9.0, Module1.RectArea(Module1.InitRect(&b, 1, 1, 40000, 10)));
		// With the minimum above the maximum, 2 * ((2 - 5) + (1 - 0)) = -4: edges are not
		// reordered first.
		Assert.Equal(-4.0, Module1.RectPerimeter(Module1.InitRect(&b, 5, 0, 2, 1)));

		Assert.Equal(5.0, Module1.PointDistance(Module1.InitPoint(&p, 1, 1), Module1.InitPoint(&q, 4, 5)));
		Assert.Equal(40000.0, Module1.PointDistance(Module1.InitPoint(&p, 40000, 0), Module1.InitPoint(&q, 0, 0)));
		Assert.Equal(2, Module1.MinUShort(40000, 2));
		Assert.Equal(40000, Module1.MaxUShort(40000, 2));
	}

	[Fact]
	public void ComparatorsOrderEachAxis()
	{
		// CompareMin and CompareMax take an axis int followed by a rectangle. Along x, a comes before
		// b on both edges; along y, after.
		int* left = stackalloc int[3];
		int* right = stackalloc int[3];
		Rect16* a = Module1.InitRect((Rect16*)(left + 1), 1, 40000, 3, 40002);
		Rect16* b = Module1.InitRect((Rect16*)(right + 1), 2, 4, 40001, 6);
		for (int dim = 0; dim < 2; dim++)
		{
			int sign = dim == 0 ? -1 : 1;
			int[] expected = { sign, -sign, 0, sign, -sign, 0 };
			// Along x, a's edges 1 and 3 lie below b's 2 and 40001, giving -1; along y, a's 40000
			// and 40002 lie above 4 and 6, giving 1.
			Assert.Equal(expected, new[] { Module1.CompareMinCorner(a, b, dim), Module1.CompareMinCorner(b, a, dim), Module1.CompareMinCorner(a, a, dim), Module1.CompareMaxCorner(a, b, dim), Module1.CompareMaxCorner(b, a, dim), Module1.CompareMaxCorner(b, b, dim) });
			// Writing the axis into the int before each rectangle selects the axis CompareMin and
			// CompareMax read.
			left[0] = dim;
			right[0] = dim;
			Assert.Equal(expected, new[] { Module1.CompareMin(left, right), Module1.CompareMin(right, left), Module1.CompareMin(left, left), Module1.CompareMax(left, right), Module1.CompareMax(right, left), Module1.CompareMax(right, right) });
		}
	}
}
