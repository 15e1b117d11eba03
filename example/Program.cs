/*
 * Drives Module1 from a console entry point: the first read of a Module1 field runs its static
 * constructor, then two rectangles are measured, tested for overlap and merged into a bounding
 * box. A rectangle vector is then bought and filled in place through an iterator slot, whose final
 * position is written back as the vector's end word before the vector is tidied. Last, one heap
 * object is shared by two shared pointers, and the count in its first word is printed as each is
 * released.
 */
using System;

/// <summary>
/// Uses Module1 as the rest of its assembly would, on input it makes itself.
/// </summary>
internal static unsafe class Program
{
	private static void Main()
	{
		// The first use of Module1 starts the module.
		Console.WriteLine("module started: initialized {0}, domains {1}", Module1.initialized, Module1.domainCount);

		Rect16 a, b;
		Point16 centre;
		Module1.InitRect(&a, 2, 3, 5, 7);
		// 40000 is above the signed 16-bit range, so b's coordinates are handled as unsigned
		// 16-bit values.
		Module1.InitRect(&b, 4, 6, 40000, 9);
		Module1.RectCenter(&a, &centre);
		Console.WriteLine("rectangle a (2, 3)-(5, 7): area {0}, centre ({1}, {2})", Module1.RectArea(&a), Module1.PointX(&centre), Module1.PointY(&centre));
		Module1.RectCenter(&b, &centre);
		Console.WriteLine("rectangle b (4, 6)-(40000, 9): area {0}, centre ({1}, {2})", Module1.RectArea(&b), Module1.PointX(&centre), Module1.PointY(&centre));
		Console.WriteLine("a and b intersect: {0}", Module1.RectIntersects(&a, &b));
		Module1.RectExtend(&a, &b);
		Console.WriteLine("bounding box: ({0}, {1})-({2}, {3})", Module1.RectXMin(&a), Module1.RectYMin(&a), Module1.RectXMax(&a), Module1.RectYMax(&a));

		std.qp rects;
		std.qe* view = (std.qe*)&rects;
		Module1.VectorBuy(&rects, 8u);
		std.qz slot;
		Module1.VectorBegin(view, &slot);
		for (ushort i = 0; i < 3; i++)
		{
			Rect16 rect;
			// The slot's word 0 is the current position and serves as the element's address; each
			// element is copied from a rectangle set up on the stack.
			Module1.ConstructElement((Rect16*)(*(int*)&slot), Module1.InitRect(&rect, i, i, (ushort)(i + 10), (ushort)(i + 10)));
			// After three passes the slot sits one past the third element, which is the value the
			// next line stores as the end word.
			Module1.IteratorAdvance(&slot, 1);
		}
		*(int*)((byte*)&rects + 8) = *(int*)&slot;
		Console.WriteLine("vector of rectangles: size {0}, capacity {1}", Module1.VectorSize(view), Module1.VectorCapacity(view));
		Module1.TidyVector(&rects);
		Console.WriteLine("after TidyVector: size {0}, capacity {1}", Module1.VectorSize(view), Module1.VectorCapacity(view));

		// The block's first word is the reference count the shared pointers keep, so it is zeroed
		// before any pointer takes it.
		CamCrs* shared = (CamCrs*)Module1.@new(16u);
		*(int*)shared = 0;
		CamCrsPtr owner, copy;
		Module1.ConstructSharedPtr(&owner, shared, 0);
		// Owner and copy now both hold the object, so the count printed next is 2.
		Module1.AssignSharedPtr(&copy, &owner);
		Console.WriteLine("shared pointer assigned: reference count {0}", *(int*)shared);
		Module1.ReleaseSharedPtr(&copy);
		Console.WriteLine("one released: reference count {0}", *(int*)shared);
		Module1.ReleaseSharedPtr(&owner);
		Console.WriteLine("last released: the object is deleted");
	}
}
