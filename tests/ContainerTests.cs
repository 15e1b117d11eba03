/*
 * Checks Module1's vector, iterator and list helpers on memory laid out by hand. Rectangle vectors
 * are bought, filled through a begin iterator with the end word raised directly, measured and
 * tidied. Several checks rely on a freed block coming straight back from the next @new of the same
 * size. Pointer vectors check fill and the two copies on overlapping ranges, and list iterators
 * are built from nodes whose first word links onward.
 */
using System;
using Xunit;

public unsafe class ContainerTests
{
	[Fact]
	public void RectangleVectorsBuyIterateAndTidy()
	{
		std.qp rects;
		std.qe* view = (std.qe*)&rects;
		// Buying zero elements returns false and leaves capacity zero; four leaves room for four
		// 8-byte rectangles.
		Assert.False(Module1.VectorBuy(&rects, 0u));
		Assert.Equal(0u, Module1.VectorCapacity(view));
		Assert.True(Module1.VectorBuy(&rects, 4u));
		Assert.Equal(4u, Module1.VectorCapacity(view));
		Assert.Equal(0u, Module1.VectorSize(view));

		std.qz it, end;
		Module1.VectorBegin(view, &it);
		// The iterator's word 0 is the first element's address.
		Rect16* first = (Rect16*)(*(int*)&it);
		Rect16 value;
		Module1.ConstructElement(first, Module1.InitRect(&value, 1, 2, 40000, 4));
		Module1.ConstructElement(first + 1, &value);
		*(int*)((byte*)&rects + 8) += 16;
		// Raising the end word by 16, two 8-byte rectangles, is what makes the size 2.
		Assert.Equal(2u, Module1.VectorSize(view));
		Assert.Equal(40000, Module1.RectXMax(first + 1));
		Module1.VectorEnd(view, &end);
		Assert.Equal(*(int*)&end, *(int*)Module1.IteratorAdvance(&it, 2));

		std.oa from, to;
		Module1.ConstructIterator(&from, first);
		Module1.ConstructIterator(&to, first + 3);
		// From first to first + 3 gives -3: the result is the first iterator minus the second,
		// counted in elements.
		Assert.Equal(-3, Module1.IteratorDistance(&from, &to));
		Assert.Equal(*(int*)&from, *(int*)Module1.IteratorAdvance(&to, -3));

		Module1.TidyVector(&rects);
		Assert.Equal(0u, Module1.VectorCapacity(view));
		Assert.Equal(0u, Module1.VectorSize(view));
		Module1.TidyVector(&rects);
		// The next 32-byte @new returns first, so the tidy freed the four-element block.
		Assert.Equal((long)first, (long)Module1.@new(32u));

		std.qp* tooLong = (std.qp*)Module1.@new(16u);
		*(int*)((byte*)tooLong + 4) = 0x1000;
		*(int*)((byte*)tooLong + 12) = 0x1040;
		// The hand-set words give a capacity of 0x40 / 8 = 8; after the too-long buy throws, the
		// test expects capacity 0.
		Assert.Throws<InvalidOperationException>(() => Module1.VectorBuy(tooLong, Module1.MaxSize(tooLong) + 1u));
		Assert.Equal(0u, Module1.VectorCapacity((std.qe*)tooLong));
		// 2.4 GB cannot lie below 2 GiB: the buy fails rather than report storage it lacks.
		Assert.Throws<OutOfMemoryException>(() => Module1.VectorBuy(tooLong, 300000000u));
		// After the failed buy, the end-of-storage word is expected to be zero.
		Assert.Equal(0, *(int*)((byte*)tooLong + 12));
	}

	[Fact]
	public void PointerVectorsFillAndCopy()
	{
		std.pj pointers;
		ph** first = (ph**)Module1.@new(24u);
		*(int*)((byte*)&pointers + 4) = (int)first;
		*(int*)((byte*)&pointers + 12) = (int)first + 24;
		ph* value = (ph*)0x1234;
		// Writes value into three slots from first and returns the slot after the last one
		// written.
		ph** last = Module1.VectorFill(&pointers, first, 3u, &value);
		*(int*)((byte*)&pointers + 8) = (int)last;
		Assert.Equal(3u, Module1.VectorSize(&pointers));
		// Word 12 is 24 bytes past first yet capacity reads 6, since these slots are 4 bytes each.
		Assert.Equal(6u, Module1.VectorCapacity(&pointers));
		Assert.Equal(0x1234, ((int*)first)[2]);
		Assert.Equal((long)first, (long)Module1.VectorFill(&pointers, first, 0u, &value));

		((int*)first)[0] = 1;
		((int*)first)[1] = 2;
		// Copies slots 0 to 2 (1, 2, 0x1234) so they end at slot 4, starting from the back, and
		// returns the new start, slot 1.
		Assert.Equal((long)((int*)first + 1), (long)Module1.CopyBackward(first, (ph**)((int*)first + 3), (ph**)((int*)first + 4)));
		Assert.Equal(new[] { 1, 1, 2, 0x1234 }, new[] { ((int*)first)[0], ((int*)first)[1], ((int*)first)[2], ((int*)first)[3] });
		// Copies [first, first + 2) to first + 4 and returns the end of what it wrote, first + 6;
		// slot 5 then holds the 1 from slot 1.
		Assert.Equal((long)((int*)first + 6), (long)Module1.VectorCopy(&pointers, first, (ph**)((int*)first + 2), (ph**)((int*)first + 4)));
		Assert.Equal(1, ((int*)first)[5]);
		// An empty range writes nothing and returns the destination as given.
		Assert.Equal((long)first, (long)Module1.VectorCopy(&pointers, last, last, first));
	}

	[Fact]
	public void ListIteratorsFollowTheNodes()
	{
		std.py._Node* first = (std.py._Node*)Module1.@new(12u);
		std.py._Node* second = (std.py._Node*)Module1.@new(12u);
		*(int*)first = (int)second;
		*(int*)second = 0;
		std.pl list;
		*(int*)((byte*)&list + 4) = (int)first;

		std.pl.pn begin;
		Module1.ListBegin(&list, &begin);
		// ListBegin starts at the node in the list's word 4, and the iterator's value is that
		// node's address plus 8.
		Assert.Equal((long)Module1.NodeValue(first), (long)Module1.ListIteratorValue(&begin));
		Assert.Equal((long)((byte*)first + 8), (long)Module1.NodeValue(first));

		std.pl.pm next, at, none;
		Module1.InitListIterator(&next, (std.py._Node*)(*(int*)Module1.NodeLink(first)));
		Module1.InitListIterator(&at, second);
		// An iterator built without a node compares unequal to one at a node.
		Module1.InitListIterator(&none);
		Assert.True(Module1.IteratorEqual(&next, &at));
		Assert.False(Module1.IteratorNotEqual(&next, &at));
		Assert.True(Module1.IteratorNotEqual(&next, &none));
		Assert.False(Module1.IteratorEqual(&next, &none));
		Assert.Equal((long)((byte*)second + 8), (long)Module1.ListIteratorValue(&next));
	}
}
