/*
 * Checks the module lock and the facet list. The lock test saves the module's handle and count and
 * clears the handle, then walks a fresh lock through creation, counting, entry, exit and release;
 * its finally restores the saved values so later tests find the module's lock. The facet test
 * relies on freed 8-byte blocks coming back from @new, and counts exit registrations through
 * StartTests.DomainExitCount.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

public unsafe class LockAndFacetTests
{
	[Fact]
	public void LockReferencesCountAndEnterAndExitPairUp()
	{
		Assert.Equal(1, Module1.initialized);
		void* moduleHandle = Module1.lockHandle;
		int moduleCount = Module1.lockCount;
		Module1.lockHandle = null;
		try
		{
			// With no handle, both try calls return false rather than throw.
			Assert.False(Module1.TryEnterLock());
			Assert.False(Module1.TryExitLock());
			Assert.Null(Module1.GetLockHandle());
			Assert.True(Module1.InitializeLock());
			Module1.AddLockReference();
			// The handle is a GCHandle whose Target is the object the monitor calls use.
			object lockObject = ((GCHandle)Module1.GetLockHandle()).Target;
			Module1.RemoveLockReference();
			Assert.True(Module1.HasLockObject());

			Assert.True(Module1.TryEnterLock());
			Module1.EnterLock();
			Module1.ExitLock();
			// EnterLock and ExitLock pair up, so the hold from TryEnterLock remains.
			Assert.True(Monitor.IsEntered(lockObject));
			Assert.True(Module1.TryExitLock());
			Assert.False(Monitor.IsEntered(lockObject));

			// Dropping the last reference frees the handle and sets it to null.
			Module1.ReleaseLock();
			Assert.False(Module1.HasLockObject());
			Assert.True(Module1.lockHandle == null);
		}
		finally
		{
			Module1.lockHandle = moduleHandle;
			Module1.lockCount = moduleCount;
		}
	}

	[Fact]
	public void FacetsAreKeptNewestFirstAndTidiedAtExit()
	{
		long exits = StartTests.DomainExitCount();
		std.locale.facet* first = (std.locale.facet*)Module1.@new(8u);
		std.locale.facet* second = (std.locale.facet*)Module1.@new(8u);
		Module1.RegisterFacet(first);
		Module1.RegisterFacet(second);
		// Two registrations add only one entry to the domain exit list.
		Assert.Equal(exits + 1, StartTests.DomainExitCount());
		std._Fac_node* head = Module1._Fac_head;
		std._Fac_node* next = (std._Fac_node*)(*(int*)head);
		// Newest first: the head node holds second, and its link leads to the node holding first.
		Assert.Equal((int)second, *(int*)((byte*)head + 4));
		Assert.Equal((int)first, *(int*)((byte*)next + 4));
		Assert.Equal(0, *(int*)next);

		Module1._Fac_tidy_m();
		Assert.True(Module1._Fac_head == null);
		HashSet<long> freed = new HashSet<long> { (long)first, (long)second, (long)head, (long)next };
		// All four blocks come back from @new in some order, so the tidy freed both nodes and both
		// facets.
		for (int i = 0; i < 4; i++)
		{
			Assert.True(freed.Remove((long)Module1.@new(8u)));
		}

		Module1.RegisterFacet(first);
		// Registering after a tidy adds another exit entry.
		Assert.Equal(exits + 2, StartTests.DomainExitCount());
		Module1._Fac_tidy_m();

		// Without bit 0 only the facet is deleted, and the node stays.
		std._Fac_node* node = Module1.InitFacNode((std._Fac_node*)Module1.@new(8u), null, second);
		Module1.DeleteFacNode(node, 0u);
		Assert.Equal((long)second, (long)Module1.@new(8u));
	}
}
