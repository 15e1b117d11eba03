/*
 * Checks shared and weak pointers, 64-bit atomics, exception helpers and method-token resolution
 * at the byte level. Counts live in the first word of the target or count block, and a count
 * reaching zero is shown by the freed block coming back from the next @new of the same size. Text
 * copies a string into @new memory with a trailing NUL, so Module1 can both read it and free it.
 */
using System;
using System.Reflection;
using System.Text;
using Xunit;

public unsafe class PointerTests
{
	[Fact]
	public void SharedAndWeakPointersCountTheirTargets()
	{
		CamCrs* target = (CamCrs*)Module1.@new(8u);
		*(int*)target = 0;
		CamCrsPtr empty, owner, copy;
		Module1.ConstructSharedPtr(&empty, null, 0);
		// An empty pointer has all eight bytes zero.
		Assert.Equal(0L, *(long*)&empty);
		Module1.ConstructSharedPtr(&owner, target, 0);
		Assert.Equal((int)target, *((int*)&owner + 1));
		Module1.AssignSharedPtr(&copy, &owner);
		Assert.Equal(*(long*)&owner, *(long*)&copy);
		Assert.Equal(2, *(int*)target);
		Module1.ReleaseSharedPtr(&copy);
		// Releasing the empty pointer leaves the target's count untouched, at 1.
		Module1.ReleaseSharedPtr(&empty);
		Assert.Equal(1, *(int*)target);
		Module1.ReleaseSharedPtr(&owner);
		Assert.Equal((long)target, (long)Module1.@new(8u));

		CamWRefData* block = (CamWRefData*)Module1.@new(8u);
		*(int*)block = 1;
		cw source, weak;
		*(int*)&source = 0x2000;
		*((int*)&source + 1) = (int)block;
		Module1.AssignWeakPtr(&weak, &source);
		Assert.Equal(*(long*)&source, *(long*)&weak);
		Assert.Equal(2, *(int*)block);
		Module1.ReleaseWeakPtr(&weak);
		Assert.Equal(1, *(int*)block);
		Module1.ReleaseWeakPtr(&source);
		Assert.Equal((long)block, (long)Module1.@new(8u));

		gg none;
		Module1.ConstructWeakPtr(&none, null);
		Module1.ReleaseWeakPtr(&none);
		Assert.Equal(0L, *(long*)&none);
	}

	[Fact]
	public void AtomicsKeepAll64Bits()
	{
		// The value needs more than 32 bits, so any truncation would show.
		long wide = 0x123456789AL;
		tbb.co stored;
		Assert.Equal(wide, Module1.StoreAtomic(&stored, wide));
		Assert.Equal(wide, Module1.LoadAtomic((CamAtomicInt64*)&stored));
		CamAtomicInt64 copy;
		Module1.AssignAtomicInt64(&copy, (CamAtomicInt64*)&stored);
		Assert.Equal(wide, Module1.LoadInt64((long*)&copy));
		tbb.@internal.eq other;
		Assert.Equal(-wide, Module1.StoreAtomic(&other, -wide));
		Assert.Equal(-wide, Module1.LoadAtomic(&other));
	}

	static sbyte* Text(string text)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(text + "\0");
		byte* copy = (byte*)Module1.@new((uint)bytes.Length);
		for (int i = 0; i < bytes.Length; i++)
		{
			copy[i] = bytes[i];
		}
		return (sbyte*)copy;
	}

	[Fact]
	public void ExceptionHelpersReadAndFreeTheirMessages()
	{
		// The string 12 bytes in: inline text while word 20 of it is below 16, else word 0 points to it.
		byte* error = (byte*)Module1.@new(36u);
		*(long*)(error + 12) = *(long*)Text("too far");
		*(int*)(error + 32) = 15;
		Assert.Equal("too far", new string(Module1.LogicErrorWhat((std.logic_error*)error)));
		*(int*)(error + 12) = (int)Text("a message past sixteen bytes");
		*(int*)(error + 32) = 31;
		Assert.Equal("a message past sixteen bytes", new string(Module1.RuntimeErrorWhat((std.runtime_error*)error)));

		// An exception that owns its message frees it when destroyed.
		sbyte* message = Text("lost");
		*(int*)(error + 4) = (int)message;
		*(int*)(error + 8) = 1;
		Module1.DestroyBadWeakPtr((boost.bad_weak_ptr*)error);
		Assert.Equal(0L, *(long*)(error + 4));
		// The same block comes back for a five-byte string, so the message was freed.
		Assert.Equal((long)message, (long)Text("lost"));
		*(int*)(error + 4) = (int)message;
		// Word 8 is zero here, cleared by the previous destroy, yet the test still expects the
		// message block back afterwards.
		Module1.DestroyNotSupported((CamXNotSupported*)error);
		Assert.Equal((long)message, (long)Text("lost"));

		boost.exception_detail.em holder;
		*(int*)&holder = 0x55;
		Module1.ConstructErrorInfoHolder(&holder);
		// The word set to 0x55 does not survive: the container reads null.
		Assert.True(Module1.GetErrorInfoContainer(&holder) == null);
		CamRefVecNotifier original, copy;
		*(long*)&original = -1L;
		*(long*)&copy = -1L;
		Module1.ConstructRefVecNotifier(&copy, &original);
		Assert.Equal(0L, *(long*)&copy);
	}

	[Fact]
	public void MethodTokensResolveToTheirEntries()
	{
		Assert.Equal(typeof(Module1).Module.ModuleHandle, Module1.GetThisModuleHandle());
		MethodInfo min = typeof(Module1).GetMethod("MinUShort", BindingFlags.NonPublic | BindingFlags.Static);
		// The method's metadata token is passed in place of a function pointer and comes back as
		// the method's entry.
		delegate*<void*> entry = Module1.ResolveFunctionPointer((delegate*<void*>)min.MetadataToken);
		Assert.Equal(min.MethodHandle.GetFunctionPointer(), (IntPtr)entry);
		// Calling through the entry gives MinUShort(40000, 2) = 2.
		Assert.Equal(2, ((delegate*<ushort, ushort, ushort>)entry)(40000, 2));
	}
}
