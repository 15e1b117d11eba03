/*
 * Declares the native entry points and small inline helpers that let this C++ image run under the
 * CLR. Shared and weak pointers are copied word by word with reference-count calls, 16-bit
 * rectangles and points are read and written at fixed byte offsets, and vectors and iterators are
 * handled as raw 32-bit pointers with shift-based size arithmetic. The module lifetime runs
 * through Initialize, which counts the domain, runs per-domain setup and, on failure, calls
 * Cleanup and throws a FileLoadException whose message is the text last stored in the
 * StringHandle. DomainUnload is hooked to both unload and process exit and tears down once per
 * domain, and the last domain out runs ExitLastDomain. The exit lists and the facet list depend on
 * a reference-counted lock object and on encoded list pointers, so InitializeLock or
 * AddLockReference has to run before any Enter or Exit of that lock.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal partial class Module1
{
	/// <summary>
	/// The first DomainUnload to pass its Interlocked.Exchange sets this to 1, so later unload or
	/// exit events skip the teardown. ResetUninitialized puts it back to 0. FixedAddressValueType
	/// keeps this static, like the others here, at one address that native code can point to.
	/// </summary>
	[FixedAddressValueType]
	internal static int uninitialized;

	/// <summary>
	/// ResetVtablesState returns this to NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State vtablesState;

	/// <summary>
	/// ResetIsDefaultDomain clears this to false.
	/// </summary>
	[FixedAddressValueType]
	internal static bool isDefaultDomain;

	/// <summary>
	/// ResetNativeState returns this to NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State nativeState;

	/// <summary>
	/// DomainUnload does nothing while this is 0, so an unload that comes before initialization
	/// finishes skips the teardown. ResetInitialized clears it.
	/// </summary>
	[FixedAddressValueType]
	internal static int initialized;

	/// <summary>
	/// ResetPerProcessState returns this to NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State perProcessState;

	/// <summary>
	/// ResetPerAppDomainState returns this to NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State perAppDomainState;

	/// <summary>
	/// Holds the number of entries the per-domain exit list has room for. _initatexit_app_domain
	/// sets it to 32.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// Holds the encoded start of the per-domain exit list, as returned by _encode_pointer. While
	/// it equals the end pointer, the list has no entries.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void** __onexitbegin_app_domain;

	/// <summary>
	/// Holds the encoded end of the per-domain exit list. _initatexit_app_domain sets it equal to
	/// the begin pointer.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void** __onexitend_app_domain;

	/// <summary>
	/// Holds the raw value of a GCHandle to the lock object, and null means no lock object exists.
	/// GetLockHandle turns it back into a GCHandle.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* lockHandle;

	/// <summary>
	/// Counts the AddLockReference calls not yet matched. When RemoveLockReference or ReleaseLock
	/// takes it from 1 to 0, the lock handle is freed.
	/// </summary>
	[FixedAddressValueType]
	internal static int lockCount;

	/// <summary>
	/// With ThisCall the self argument is passed as the C++ this pointer. Every AssignSharedPtr
	/// overload and ConstructSharedPtr calls this on the target they copy, so the count covers the
	/// new copy.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void RefCntIncrement(CamRefCnt* self);

	/// <summary>
	/// The ReleaseSharedPtr overloads call this on the word at offset 0 only when that word is
	/// non-null.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void RefCntDecrement(CamRefCnt* self);

	/// <summary>
	/// Copy-constructs other into the memory at self and returns self.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern CamException* CopyCamException(CamException* self, CamException* other);

	/// <summary>
	/// Builds a double-valued rectangle in place at self from its four bounds.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern CamRect* ConstructCamRect(CamRect* self, double xmin, double ymin, double xmax, double ymax);

	/// <summary>
	/// The integer counterpart of ConstructCamRect.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern CamIntRect* ConstructCamIntRect(CamIntRect* self, int xmin, int ymin, int xmax, int ymax);

	/// <summary>
	/// Copy-constructs a string from another string. The overload that takes sbyte text builds one
	/// from a null-terminated byte string instead.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.basic_string* ConstructStdString(std.basic_string* self, std.basic_string* other);

	/// <summary>
	/// Must be paired with a ConstructStdString on the same memory.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DestroyStdString(std.basic_string* self);

	/// <summary>
	/// Returns a pointer into the string's own buffer. LogicErrorWhat and RuntimeErrorWhat call it
	/// on a string stored 12 bytes into the error object.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern sbyte* StdStringCStr(std.basic_string* self);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.s* ConstructStdS(std.s* self, std.s* other);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DestroyStdS(std.s* self);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.hu* ConstructStdHu(std.hu* self, std.hu* other);

	/// <summary>
	/// Allocates size bytes from the native heap, and memory from it is released with delete.
	/// RegisterFacet asks it for 8 bytes, enough for one two-word node.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* @new(uint size);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DestroyCamException(CamException* self);

	/// <summary>
	/// Raises exceptionObject as a C++ exception described by throwInfo. It uses StdCall, not the
	/// ThisCall or Cdecl of its neighbours.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.StdCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void delete(void* ptr);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DestroyCamString(CamString* self);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void FreeMemory(void* ptr);

	/// <summary>
	/// All of the Int64 helpers here go through this store and the matching load, never through a
	/// plain pointer write: StoreAtomic, AssignAtomicInt64, LoadAtomic, LoadInt64, StoreInt64 and
	/// the Value variants.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void __TBB_machine_store8(void* location, long value);

	/// <summary>
	/// AssignWeakPtr calls this on the word at offset 4 when that word is non-zero.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void WeakRefIncrement(CamWRefData* self);

	/// <summary>
	/// The ReleaseWeakPtr overloads call this on the word at offset 4 when that word is non-zero.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void WeakRefDecrement(CamWRefData* self);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern long __TBB_machine_load8(void* location);

	/// <summary>
	/// Copy-constructs the base exception. The two overloads further down build one from a message
	/// pointer or with no arguments.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.exception* ConstructException(std.exception* self, std.exception* other);

	/// <summary>
	/// The DestroyBadWeakPtr, DestroyFormatError and DestroyBadFormatString helpers reach this by
	/// casting their argument to the base exception.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DestroyException(std.exception* self);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.basic_string* ConstructStdString(std.basic_string* self, sbyte* text);

	/// <summary>
	/// Builds the object from a coordinate-system pointer, two strings and a transform. The
	/// overload that follows takes only a name.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern CamMrSID* ConstructCamMrSID(CamMrSID* self, CamCrsPtr* crs, CamString* first, CamString* second, CamTransform2* transform);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern CamMrSID* ConstructCamMrSID(CamMrSID* self, CamString* name);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern CamClass* GetMrSIDClass();

	/// <summary>
	/// These helpers work on C++ exception objects. The register and unregister calls take the same
	/// storage pointer and must be paired.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern int __CxxQueryExceptionSize();

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __CxxDetectRethrow(void* exceptionObject);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern CamString* GetExceptionMessage(CamException* self, CamString* result);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void __CxxUnregisterExceptionObject(void* storage, int rethrow);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __CxxExceptionFilter(void* exceptionObject, void* type, int adjectives, void* handler);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);

	/// <summary>
	/// The standard C ceiling function, imported from the native library.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern double ceil(double value);

	/// <summary>
	/// Unlike the imports around it, this carries no DllImport, so it is not looked up through
	/// NativeLibrary.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* AllocateMemory(uint size);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.exception* ConstructException(std.exception* self, sbyte** message);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.exception* ConstructException(std.exception* self);

	/// <summary>
	/// Copies count bytes and fails without copying when count exceeds destSize, and it allows the
	/// source and destination to overlap. Every copy helper here passes the same size for both and
	/// ignores the return value.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern int memmove_s(void* dest, uint destSize, void* source, uint count);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern CamMrSIDQuery* ConstructCamMrSIDQuery(CamMrSIDQuery* self);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern CamClass* GetMrSIDQueryClass();

	/// <summary>
	/// Like AllocateMemory, this has no DllImport.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _getFiberPtrId();

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void _amsg_exit(int code);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern void __security_init_cookie();

	/// <summary>
	/// The Windows Sleep call, which blocks the calling thread for the given number of
	/// milliseconds.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.StdCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint milliseconds);

	/// <summary>
	/// Always throws. Initialize passes it the message read back from the StringHandle, so the
	/// exception names the load step that failed.
	/// </summary>
	public static void ThrowModuleLoadException(string message, Exception innerException)
	{
		throw new FileLoadException(message, innerException);
	}

	/// <summary>
	/// Throws the same FileLoadException with no inner exception.
	/// </summary>
	public static void ThrowModuleLoadException(string message)
	{
		ThrowModuleLoadException(message, null);
	}

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void RaiseModuleLoadFailure();

	/// <summary>
	/// The load error stays the inner exception, and the cleanup's own failure is kept in Data.
	/// </summary>
	public static void ThrowCleanupException(Exception innerException, Exception nestedException)
	{
		FileLoadException exception = new FileLoadException("The C++ module failed to clean up after a failed load.\n", innerException);
		// The cleanup failure goes in Data under the key CleanupException. Cleanup passes null
		// here when the thing thrown was not an Exception.
		exception.Data["CleanupException"] = nestedException;
		throw exception;
	}

	/// <summary>
	/// Hooks the same handler to both DomainUnload and ProcessExit, so it can run twice. The
	/// Interlocked.Exchange on uninitialized inside DomainUnload makes the second run do nothing.
	/// </summary>
	public static void RegisterModuleUninitializer(EventHandler handler)
	{
		AppDomain.CurrentDomain.DomainUnload += handler;
		AppDomain.CurrentDomain.ProcessExit += handler;
	}

	/// <summary>
	/// NativeExitCallback calls this only while ownsNativeStartup is set.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void _cexit();

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void terminate();

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.ThisCall, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.locale.facet* ConstructFacet(std.locale.facet* self);

	/// <summary>
	/// _Fac_tidy_m calls Enter and Leave with kind 0. Every Enter must be matched by a Leave with
	/// the same kind.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void LockitEnter(int kind);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void LockitLeave(int kind);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void abort();

	/// <summary>
	/// The exit-list begin pointers are stored in encoded form, so they must go through
	/// _decode_pointer before anything is read from them.
	/// </summary>
	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _encode_pointer(void* ptr);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _decode_pointer(void* ptr);

	[DllImport(NativeLibrary, CallingConvention = CallingConvention.Cdecl, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _encoded_null();

	/// <summary>
	/// Copies nothing and returns self.
	/// </summary>
	[SpecialName]
	internal unsafe static std._Container_base_aux* AssignContainerBaseAux(std._Container_base_aux* self, std._Container_base_aux* other)
	{
		return self;
	}

	/// <summary>
	/// Returns the message as a C string, read from the string stored 12 bytes into the error
	/// object.
	/// </summary>
	internal unsafe static sbyte* LogicErrorWhat(std.logic_error* self)
	{
		return StdStringCStr((std.basic_string*)((byte*)self + 12));
	}

	/// <summary>
	/// Reads the message from the same 12-byte offset as LogicErrorWhat.
	/// </summary>
	internal unsafe static sbyte* RuntimeErrorWhat(std.runtime_error* self)
	{
		return StdStringCStr((std.basic_string*)((byte*)self + 12));
	}

	/// <summary>
	/// Destroys the object by casting it to its std.exception base and calling DestroyException.
	/// The other two error types below are handled the same way.
	/// </summary>
	internal unsafe static void DestroyBadWeakPtr(boost.bad_weak_ptr* self)
	{
		DestroyException((std.exception*)self);
	}

	internal unsafe static void DestroyFormatError(boost.io.format_error* self)
	{
		DestroyException((std.exception*)self);
	}

	internal unsafe static void DestroyBadFormatString(boost.io.bad_format_string* self)
	{
		DestroyException((std.exception*)self);
	}

	/// <summary>
	/// The CamX exception types are each destroyed through their CamException base with
	/// DestroyCamException.
	/// </summary>
	internal unsafe static void DestroyNotSupported(CamXNotSupported* self)
	{
		DestroyCamException((CamException*)self);
	}

	internal unsafe static void DestroyReadOnly(CamXReadOnly* self)
	{
		DestroyCamException((CamException*)self);
	}

	/// <summary>
	/// Returns rhs rather than re-reading the location, so chained assignments get the value that
	/// was written.
	/// </summary>
	internal unsafe static long StoreAtomic(tbb.co* self, long rhs)
	{
		__TBB_machine_store8((void*)self, rhs);
		return rhs;
	}

	internal unsafe static void DestroyPropertyFrozen(CamXPropertyFrozen* self)
	{
		DestroyCamException((CamException*)self);
	}

	internal unsafe static void DestroyPropertyReadOnly(CamXPropertyReadOnly* self)
	{
		DestroyCamException((CamException*)self);
	}

	internal unsafe static void DestroyIndexOutOfBounds(CamXIndexOutOfBounds* self)
	{
		DestroyCamException((CamException*)self);
	}

	/// <summary>
	/// Loads from other before storing into self, so assigning an object to itself writes back the
	/// same value.
	/// </summary>
	[SpecialName]
	internal unsafe static CamAtomicInt64* AssignAtomicInt64(CamAtomicInt64* self, CamAtomicInt64* other)
	{
		long value = __TBB_machine_load8((void*)other);
		__TBB_machine_store8((void*)self, value);
		return self;
	}

	/// <summary>
	/// Reads all 8 bytes in a single load8 call.
	/// </summary>
	internal unsafe static long LoadAtomic(CamAtomicInt64* self)
	{
		return __TBB_machine_load8((void*)self);
	}

	/// <summary>
	/// Sets both 4-byte words of self to zero and never reads other.
	/// </summary>
	[SpecialName]
	internal unsafe static CamRefVecNotifier* ConstructRefVecNotifier(CamRefVecNotifier* self, CamRefVecNotifier* other)
	{
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = 0;
		return self;
	}

	/// <summary>
	/// The word at offset 0 is the container pointer that GetErrorInfoContainer returns, and zero
	/// means there is no container.
	/// </summary>
	internal unsafe static boost.exception_detail.em* ConstructErrorInfoHolder(boost.exception_detail.em* self)
	{
		*(int*)self = 0;
		return self;
	}

	/// <summary>
	/// Returns the word at offset 0 read as a container pointer, which is null until something
	/// stores one there.
	/// </summary>
	internal unsafe static boost.exception_detail.error_info_container* GetErrorInfoContainer(boost.exception_detail.em* self)
	{
		return (boost.exception_detail.error_info_container*)(*(int*)self);
	}

	internal unsafe static long LoadAtomic(tbb.@internal.eq* self)
	{
		return __TBB_machine_load8((void*)self);
	}

	internal unsafe static long StoreAtomic(tbb.@internal.eq* self, long rhs)
	{
		__TBB_machine_store8((void*)self, rhs);
		return rhs;
	}

	/// <summary>
	/// The word at offset 4 holds the weak-reference data, and zero means there is nothing to
	/// release. The word at offset 0 is neither read nor cleared.
	/// </summary>
	internal unsafe static void ReleaseWeakPtr(cw* self)
	{
		uint data = (uint)(*(int*)((byte*)self + 4));
		if (data != 0)
		{
			WeakRefDecrement((CamWRefData*)data);
		}
	}

	/// <summary>
	/// Copies both words from rhs, then increments the weak count when the data word is non-zero.
	/// Example: rhs {A, D} with D non-zero gives self {A, D} and calls WeakRefIncrement(D).
	/// </summary>
	[SpecialName]
	internal unsafe static cw* AssignWeakPtr(cw* self, cw* rhs)
	{
		*(int*)self = *(int*)rhs;
		int data = *(int*)((byte*)rhs + 4);
		*(int*)((byte*)self + 4) = data;
		if (data != 0)
		{
			WeakRefIncrement((CamWRefData*)data);
		}
		return self;
	}

	/// <summary>
	/// Copies the word at 0, the counted object, and the word at 4 as they are. The count goes up
	/// only after the copy and only when the target is non-zero. Example: rhs {0x1000, 0x1008}
	/// gives self {0x1000, 0x1008} and calls RefCntIncrement(0x1000), while rhs {0, 0} copies two
	/// zeros and calls nothing.
	/// </summary>
	[SpecialName]
	internal unsafe static ct* AssignSharedPtr(ct* self, ct* rhs)
	{
		int target = *(int*)rhs;
		*(int*)self = target;
		*(int*)((byte*)self + 4) = *(int*)((byte*)rhs + 4);
		if (target != 0)
		{
			RefCntIncrement((CamRefCnt*)target);
		}
		return self;
	}

	/// <summary>
	/// Only the word at offset 0 is decremented, and self is not cleared afterwards, so a second
	/// call on the same value decrements the count again.
	/// </summary>
	internal unsafe static void ReleaseSharedPtr(ct* self)
	{
		CamRefCnt* target = (CamRefCnt*)(*(int*)self);
		if (target != null)
		{
			RefCntDecrement(target);
		}
	}

	/// <summary>
	/// Uses the same copy-then-increment steps as the ct overload. It pairs with ConstructSharedPtr
	/// and with ReleaseSharedPtr on the same type.
	/// </summary>
	[SpecialName]
	internal unsafe static CamCrsPtr* AssignSharedPtr(CamCrsPtr* self, CamCrsPtr* rhs)
	{
		int target = *(int*)rhs;
		*(int*)self = target;
		*(int*)((byte*)self + 4) = *(int*)((byte*)rhs + 4);
		if (target != 0)
		{
			RefCntIncrement((CamRefCnt*)target);
		}
		return self;
	}

	/// <summary>
	/// Uses the same two-word copy and the same increment on a non-zero target as the ct overload.
	/// The overloads for gh, gj, gl, gn, gp, gr, db, gt, fq, fs, ge, oz and pb repeat it.
	/// </summary>
	[SpecialName]
	internal unsafe static gc* AssignSharedPtr(gc* self, gc* rhs)
	{
		int target = *(int*)rhs;
		*(int*)self = target;
		*(int*)((byte*)self + 4) = *(int*)((byte*)rhs + 4);
		if (target != 0)
		{
			RefCntIncrement((CamRefCnt*)target);
		}
		return self;
	}

	/// <summary>
	/// Never reads nullValue. It zeroes both words, so ReleaseWeakPtr on the result finds a zero
	/// data word and does nothing.
	/// </summary>
	internal unsafe static gg* ConstructWeakPtr(gg* self, null_proxy* nullValue)
	{
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = 0;
		return self;
	}

	/// <summary>
	/// Does the same as the cw overload: it decrements only when the word at offset 4 is non-zero.
	/// </summary>
	internal unsafe static void ReleaseWeakPtr(gg* self)
	{
		uint data = (uint)(*(int*)((byte*)self + 4));
		if (data != 0)
		{
			WeakRefDecrement((CamWRefData*)data);
		}
	}

	[SpecialName]
	internal unsafe static gh* AssignSharedPtr(gh* self, gh* rhs)
	{
		int target = *(int*)rhs;
		*(int*)self = target;
		*(int*)((byte*)self + 4) = *(int*)((byte*)rhs + 4);
		if (target != 0)
		{
			RefCntIncrement((CamRefCnt*)target);
		}
		return self;
	}

	[SpecialName]
	internal unsafe static gj* AssignSharedPtr(gj* self, gj* rhs)
	{
		int target = *(int*)rhs;
		*(int*)self = target;
		*(int*)((byte*)self + 4) = *(int*)((byte*)rhs + 4);
		if (target != 0)
		{
			RefCntIncrement((CamRefCnt*)target);
		}
		return self;
	}

	[SpecialName]
	internal unsafe static gl* AssignSharedPtr(gl* self, gl* rhs)
	{
		int target = *(int*)rhs;
		*(int*)self = target;
		*(int*)((byte*)self + 4) = *(int*)((byte*)rhs + 4);
		if (target != 0)
		{
			RefCntIncrement((CamRefCnt*)target);
		}
		return self;
	}

	[SpecialName]
	internal unsafe static gn* AssignSharedPtr(gn* self, gn* rhs)
	{
		int target = *(int*)rhs;
		*(int*)self = target;
		*(int*)((byte*)self + 4) = *(int*)((byte*)rhs + 4);
		if (target != 0)
		{
			RefCntIncrement((CamRefCnt*)target);
		}
		return self;
	}

	[SpecialName]
	internal unsafe static gp* AssignSharedPtr(gp* self, gp* rhs)
	{
		int target = *(int*)rhs;
		*(int*)self = target;
		*(int*)((byte*)self + 4) = *(int*)((byte*)rhs + 4);
		if (target != 0)
		{
			RefCntIncrement((CamRefCnt*)target);
		}
		return self;
	}

	[SpecialName]
	internal unsafe static gr* AssignSharedPtr(gr* self, gr* rhs)
	{
		int target = *(int*)rhs;
		*(int*)self = target;
		*(int*)((byte*)self + 4) = *(int*)((byte*)rhs + 4);
		if (target != 0)
		{
			RefCntIncrement((CamRefCnt*)target);
		}
		return self;
	}

	[SpecialName]
	internal unsafe static db* AssignSharedPtr(db* self, db* rhs)
	{
		int target = *(int*)rhs;
		*(int*)self = target;
		*(int*)((byte*)self + 4) = *(int*)((byte*)rhs + 4);
		if (target != 0)
		{
			RefCntIncrement((CamRefCnt*)target);
		}
		return self;
	}

	/// <summary>
	/// Decrements through the word at offset 0 when it is non-null, and leaves self as it was.
	/// </summary>
	internal unsafe static void ReleaseSharedPtr(db* self)
	{
		CamRefCnt* target = (CamRefCnt*)(*(int*)self);
		if (target != null)
		{
			RefCntDecrement(target);
		}
	}

	[SpecialName]
	internal unsafe static gt* AssignSharedPtr(gt* self, gt* rhs)
	{
		int target = *(int*)rhs;
		*(int*)self = target;
		*(int*)((byte*)self + 4) = *(int*)((byte*)rhs + 4);
		if (target != 0)
		{
			RefCntIncrement((CamRefCnt*)target);
		}
		return self;
	}

	[SpecialName]
	internal unsafe static fq* AssignSharedPtr(fq* self, fq* rhs)
	{
		int target = *(int*)rhs;
		*(int*)self = target;
		*(int*)((byte*)self + 4) = *(int*)((byte*)rhs + 4);
		if (target != 0)
		{
			RefCntIncrement((CamRefCnt*)target);
		}
		return self;
	}

	[SpecialName]
	internal unsafe static fs* AssignSharedPtr(fs* self, fs* rhs)
	{
		int target = *(int*)rhs;
		*(int*)self = target;
		*(int*)((byte*)self + 4) = *(int*)((byte*)rhs + 4);
		if (target != 0)
		{
			RefCntIncrement((CamRefCnt*)target);
		}
		return self;
	}

	[SpecialName]
	internal unsafe static ge* AssignSharedPtr(ge* self, ge* rhs)
	{
		int target = *(int*)rhs;
		*(int*)self = target;
		*(int*)((byte*)self + 4) = *(int*)((byte*)rhs + 4);
		if (target != 0)
		{
			RefCntIncrement((CamRefCnt*)target);
		}
		return self;
	}

	/// <summary>
	/// Reads the 8-byte value in a single load8 call rather than dereferencing location.
	/// </summary>
	internal unsafe static long LoadInt64(long* location)
	{
		return __TBB_machine_load8((void*)location);
	}

	/// <summary>
	/// Writes value with a single store8 call.
	/// </summary>
	internal unsafe static void StoreInt64(long* location, long value)
	{
		__TBB_machine_store8((void*)location, value);
	}

	internal unsafe static long LoadInt64Value(long* location)
	{
		return __TBB_machine_load8((void*)location);
	}

	internal unsafe static void StoreInt64Value(long* location, long value)
	{
		__TBB_machine_store8((void*)location, value);
	}

	/// <summary>
	/// This placement form allocates nothing: it ignores size and hands back where. Its matching
	/// delete does nothing.
	/// </summary>
	internal unsafe static void* @new(uint size, void* where)
	{
		return where;
	}

	internal unsafe static void delete(void* ptr, void* where)
	{
	}

	/// <summary>
	/// Pairs with ConstructSharedPtr and AssignSharedPtr on CamCrsPtr, and each of those adds one
	/// to the count that this call removes.
	/// </summary>
	internal unsafe static void ReleaseSharedPtr(CamCrsPtr* self)
	{
		CamRefCnt* target = (CamRefCnt*)(*(int*)self);
		if (target != null)
		{
			RefCntDecrement(target);
		}
	}

	[SpecialName]
	internal unsafe static oz* AssignSharedPtr(oz* self, oz* rhs)
	{
		int target = *(int*)rhs;
		*(int*)self = target;
		*(int*)((byte*)self + 4) = *(int*)((byte*)rhs + 4);
		if (target != 0)
		{
			RefCntIncrement((CamRefCnt*)target);
		}
		return self;
	}

	[SpecialName]
	internal unsafe static pb* AssignSharedPtr(pb* self, pb* rhs)
	{
		int target = *(int*)rhs;
		*(int*)self = target;
		*(int*)((byte*)self + 4) = *(int*)((byte*)rhs + 4);
		if (target != 0)
		{
			RefCntIncrement((CamRefCnt*)target);
		}
		return self;
	}

	/// <summary>
	/// Writes ptr into both words, then increments the count when ptr is non-null. The tag argument
	/// is never read. Example: ptr 0x3000 gives {0x3000, 0x3000} and one RefCntIncrement.
	/// </summary>
	internal unsafe static CamCrsPtr* ConstructSharedPtr(CamCrsPtr* self, CamCrs* ptr, int tag)
	{
		*(int*)self = (int)ptr;
		*(int*)((byte*)self + 4) = (int)ptr;
		if (ptr != null)
		{
			RefCntIncrement((CamRefCnt*)ptr);
		}
		return self;
	}

	/// <summary>
	/// Returns the 4-byte value at byte offset 8, and ReadOffset12 below reads the value at offset
	/// 12.
	/// </summary>
	internal unsafe static int ReadOffset8(po* self)
	{
		return *(int*)((byte*)self + 8);
	}

	internal unsafe static int ReadOffset12(po* self)
	{
		return *(int*)((byte*)self + 12);
	}

	/// <summary>
	/// A node's first word is its link, so the node's own address, reinterpreted, is where that
	/// link is stored.
	/// </summary>
	internal unsafe static std.py._Node** NodeLink(std.py._Node* node)
	{
		return (std.py._Node**)node;
	}

	/// <summary>
	/// Writes nothing, so the rectangle keeps whatever bytes were already in its memory.
	/// </summary>
	internal unsafe static Rect16* InitRect(Rect16* self)
	{
		return self;
	}

	internal unsafe static void DestroyRectProcessor(RectProcessor* self)
	{
	}

	internal unsafe static void ProcessRectVector(RectProcessor* self, std.qe* rects)
	{
	}

	/// <summary>
	/// Returns 6 whatever self holds.
	/// </summary>
	internal unsafe static int GetKind(pg* self)
	{
		return 6;
	}

	/// <summary>
	/// Lays the rectangle out as 8 bytes: xmin at 0, ymin at 2, xmax at 4 and ymax at 6. The short
	/// casts keep the bits unchanged, so 65535 stored here reads back as 65535 through the ushort
	/// getters.
	/// </summary>
	internal unsafe static Rect16* InitRect(Rect16* self, ushort xmin, ushort ymin, ushort xmax, ushort ymax)
	{
		*(short*)self = (short)xmin;
		*(short*)((byte*)self + 2) = (short)ymin;
		*(short*)((byte*)self + 4) = (short)xmax;
		*(short*)((byte*)self + 6) = (short)ymax;
		return self;
	}

	/// <summary>
	/// Copies the four 16-bit fields one by one.
	/// </summary>
	[SpecialName]
	internal unsafe static Rect16* InitRect(Rect16* self, Rect16* other)
	{
		*(short*)self = *(short*)other;
		*(short*)((byte*)self + 2) = *(short*)((byte*)other + 2);
		*(short*)((byte*)self + 4) = *(short*)((byte*)other + 4);
		*(short*)((byte*)self + 6) = *(short*)((byte*)other + 6);
		return self;
	}

	/// <summary>
	/// The vector words sit at offset 4 (first), 8 (last) and 12 (end of storage). The buffer is
	/// freed only when first is non-zero, and all three words are then zeroed, so a second call
	/// frees nothing.
	/// </summary>
	internal unsafe static void TidyVector(std.qp* self)
	{
		uint first = (uint)(*(int*)((byte*)self + 4));
		if (first != 0)
		{
			delete((void*)first);
		}
		*(int*)((byte*)self + 4) = 0;
		*(int*)((byte*)self + 8) = 0;
		*(int*)((byte*)self + 12) = 0;
	}

	internal unsafe static void DestroyAllocator(std.qu* self)
	{
	}

	internal unsafe static ushort RectXMin(Rect16* self)
	{
		return *(ushort*)self;
	}

	internal unsafe static ushort RectYMin(Rect16* self)
	{
		return *(ushort*)((byte*)self + 2);
	}

	internal unsafe static ushort RectXMax(Rect16* self)
	{
		return *(ushort*)((byte*)self + 4);
	}

	internal unsafe static ushort RectYMax(Rect16* self)
	{
		return *(ushort*)((byte*)self + 6);
	}

	/// <summary>
	/// Capacity is the byte span from first to end of storage divided by 8. Example: first 0x100
	/// and end 0x118 give 24 bytes, so the capacity is 3. A null first gives 0 without reading
	/// offset 12.
	/// </summary>
	internal unsafe static uint VectorCapacity(std.qe* self)
	{
		uint first = (uint)(*(int*)((byte*)self + 4));
		int capacity;
		if (first == 0)
		{
			capacity = 0;
		}
		else
		{
			// The subtraction binds tighter than the shift, so the whole byte difference is
			// divided by 8.
			capacity = *(int*)((byte*)self + 12) - (int)first >> 3;
		}
		return (uint)capacity;
	}

	/// <summary>
	/// Copies the last pointer at offset 8 into result and returns result.
	/// </summary>
	internal unsafe static std.qz* VectorEnd(std.qe* self, std.qz* result)
	{
		*(int*)result = *(int*)((byte*)self + 8);
		return result;
	}

	/// <summary>
	/// Size is (last - first) &gt;&gt; 3. An empty vector with both words zero gives 0, and last
	/// 0x110 with first 0x100 gives 2.
	/// </summary>
	internal unsafe static uint VectorSize(std.qe* self)
	{
		return (uint)(*(int*)((byte*)self + 8) - *(int*)((byte*)self + 4) >> 3);
	}

	/// <summary>
	/// Does the same as TidyVector: it frees the buffer when there is one, then zeroes first, last
	/// and end.
	/// </summary>
	internal unsafe static void ClearVector(std.qp* self)
	{
		uint first = (uint)(*(int*)((byte*)self + 4));
		if (first != 0)
		{
			delete((void*)first);
		}
		*(int*)((byte*)self + 4) = 0;
		*(int*)((byte*)self + 8) = 0;
		*(int*)((byte*)self + 12) = 0;
	}

	internal unsafe static void DestroyAllocator(std.ra* self)
	{
	}

	[SpecialName]
	internal unsafe static std.qs* AssignAllocator(std.qs* self, std.qs* other)
	{
		return self;
	}

	/// <summary>
	/// Works the same way as the other VectorCapacity but with 4-byte elements, so the shift is 2.
	/// Example: first 0x100 and end 0x110 give 16 bytes, so the capacity is 4.
	/// </summary>
	internal unsafe static uint VectorCapacity(std.pj* self)
	{
		uint first = (uint)(*(int*)((byte*)self + 4));
		int capacity;
		if (first == 0)
		{
			capacity = 0;
		}
		else
		{
			capacity = *(int*)((byte*)self + 12) - (int)first >> 2;
		}
		return (uint)capacity;
	}

	/// <summary>
	/// Copies the last pointer at offset 8 into result.
	/// </summary>
	internal unsafe static std.rb* VectorEnd(std.pj* self, std.rb* result)
	{
		*(int*)result = *(int*)((byte*)self + 8);
		return result;
	}

	/// <summary>
	/// Divides the byte span by 4. Example: last 0x10C and first 0x100 give 3.
	/// </summary>
	internal unsafe static uint VectorSize(std.pj* self)
	{
		return (uint)(*(int*)((byte*)self + 8) - *(int*)((byte*)self + 4) >> 2);
	}

	/// <summary>
	/// Writes the 4-byte word at value count times, starting at ptr. The return value is computed
	/// directly as ptr + count*4, so count 3 returns ptr + 12 and count 0 returns ptr with nothing
	/// written.
	/// </summary>
	internal unsafe static ph** VectorFill(std.pj* self, ph** ptr, uint count, ph** value)
	{
		ph** dest = ptr;
		uint remaining = count;
		if (0u < count)
		{
			do
			{
				*(int*)dest = *(int*)value;
				remaining--;
				dest = (ph**)((byte*)dest + 4);
			}
			while (remaining > 0u);
		}
		return (ph**)((byte*)ptr + (int)(count * 4u));
	}

	/// <summary>
	/// Ignores count and frees the block with delete.
	/// </summary>
	internal unsafe static void Deallocate(std.rl* self, ql** ptr, uint count)
	{
		delete((void*)ptr);
	}

	/// <summary>
	/// Copies the first pointer at offset 4 into result.
	/// </summary>
	internal unsafe static std.qz* VectorBegin(std.qe* self, std.qz* result)
	{
		*(int*)result = *(int*)((byte*)self + 4);
		return result;
	}

	/// <summary>
	/// All three words are zeroed before any check, so a false return for zero capacity leaves an
	/// empty vector with no buffer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool VectorBuy(std.qp* self, uint capacity)
	{
		*(int*)((byte*)self + 4) = 0;
		*(int*)((byte*)self + 8) = 0;
		*(int*)((byte*)self + 12) = 0;
		if (capacity == 0)
		{
			return false;
		}
		// The limit matches MaxSize for this element size, since 536870911 * 8 = 4294967288 still
		// fits in 32 bits. A larger request goes to ThrowVectorTooLong before anything is
		// allocated.
		if (536870911 < capacity)
		{
			ThrowVectorTooLong();
		}
		std.qq* ptr = Allocate((std.qs*)self, capacity);
		*(int*)((byte*)self + 4) = (int)ptr;
		*(int*)((byte*)self + 8) = (int)ptr;
		*(int*)((byte*)self + 12) = (int)((int)capacity * 8 + (long)ptr);
		// On success first and last are equal, so the vector is empty, and end is ptr +
		// capacity*8. Example: capacity 4 at ptr 0x2000 gives end 0x2020.
		return true;
	}

	internal unsafe static void VectorDestroy(std.qp* self, std.qq* first, std.qq* last)
	{
	}

	/// <summary>
	/// Ignores count and hands ptr to delete.
	/// </summary>
	internal unsafe static void Deallocate(std.qs* self, std.qq* ptr, uint count)
	{
		delete((void*)ptr);
	}

	internal unsafe static std.rb* VectorBegin(std.pj* self, std.rb* result)
	{
		*(int*)result = *(int*)((byte*)self + 4);
		return result;
	}

	/// <summary>
	/// Stores the raw element pointer as the iterator's only word.
	/// </summary>
	internal unsafe static std.qz* ConstructIterator(std.qz* self, Rect16* ptr)
	{
		*(int*)self = (int)ptr;
		return self;
	}

	/// <summary>
	/// Turns the byte difference into a count of 8-byte elements, and the signed shift keeps a
	/// negative distance negative. Example: self 0x120 and right 0x100 give 32 &gt;&gt; 3 = 4.
	/// </summary>
	internal unsafe static int IteratorDistance(std.oa* self, std.oa* right)
	{
		return *(int*)self - *(int*)right >> 3;
	}

	internal unsafe static std.rb* ConstructIterator(std.rb* self, ph** ptr)
	{
		*(int*)self = (int)ptr;
		return self;
	}

	/// <summary>
	/// Uses the same distance rule with 4-byte elements, so 0x10C - 0x100 gives 3.
	/// </summary>
	internal unsafe static int IteratorDistance(std.ob* self, std.ob* right)
	{
		return *(int*)self - *(int*)right >> 2;
	}

	/// <summary>
	/// Returns 536870911 for the 8-byte element helpers and 1073741823 for the 4-byte ones, so that
	/// count times element size stays within 32 bits (1073741823 * 4 = 4294967292).
	/// </summary>
	internal unsafe static uint MaxSize(std.qe* self)
	{
		return 536870911u;
	}

	internal unsafe static void VectorDestroy(std.qe* self, Rect16* first, Rect16* last)
	{
	}

	internal unsafe static void Deallocate(std.rs* self, Rect16* ptr, uint count)
	{
		delete((void*)ptr);
	}

	internal unsafe static uint MaxSize(std.qp* self)
	{
		return 536870911u;
	}

	internal unsafe static uint MaxSize(std.pj* self)
	{
		return 1073741823u;
	}

	internal unsafe static void VectorDestroy(std.pj* self, ph** first, ph** last)
	{
	}

	internal unsafe static void Deallocate(std.ru* self, ph** ptr, uint count)
	{
		delete((void*)ptr);
	}

	/// <summary>
	/// Moves the pointer by offset*8 bytes. A negative offset still works because the shift wraps:
	/// offset -1 becomes 0xFFFFFFF8, which is -8 as an int.
	/// </summary>
	internal unsafe static std.qz* IteratorAdvance(std.qz* self, int offset)
	{
		*(int*)self += (int)((uint)offset << 3);
		return self;
	}

	internal unsafe static std.oa* ConstructIterator(std.oa* self, Rect16* ptr)
	{
		*(int*)self = (int)ptr;
		return self;
	}

	/// <summary>
	/// Moves the pointer by offset*4 bytes, with the same wraparound for negative offsets.
	/// </summary>
	internal unsafe static std.rb* IteratorAdvance(std.rb* self, int offset)
	{
		*(int*)self += (int)((uint)offset << 2);
		return self;
	}

	internal unsafe static std.ob* ConstructIterator(std.ob* self, ph** ptr)
	{
		*(int*)self = (int)ptr;
		return self;
	}

	internal unsafe static uint MaxSize(std.rs* self)
	{
		return 536870911u;
	}

	internal unsafe static uint MaxSize(std.qs* self)
	{
		return 536870911u;
	}

	internal unsafe static uint MaxSize(std.ru* self)
	{
		return 1073741823u;
	}

	internal unsafe static std.oa* IteratorAdvance(std.oa* self, int offset)
	{
		*(int*)self += (int)((uint)offset << 3);
		return self;
	}

	internal unsafe static std.ob* IteratorAdvance(std.ob* self, int offset)
	{
		*(int*)self += (int)((uint)offset << 2);
		return self;
	}

	/// <summary>
	/// Each coordinate is (max + min) * 0.5 worked out in double, then truncated and masked to 16
	/// bits. Example: xmin 3 and xmax 8 give 5.5, which becomes 5, and ymin 0 and ymax 65535 give
	/// 32767.
	/// </summary>
	internal unsafe static Point16* RectCenter(Rect16* self, Point16* result)
	{
		*(short*)result = (short)((int)(uint)(((double)(uint)(*(ushort*)((byte*)self + 4)) + (double)(uint)(*(ushort*)self)) * 0.5) & 65535);
		*(short*)((byte*)result + 2) = (short)((int)(uint)(((double)(uint)(*(ushort*)((byte*)self + 6)) + (double)(uint)(*(ushort*)((byte*)self + 2))) * 0.5) & 65535);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool RectIntersects(Rect16* self, Rect16* other)
	{
		if ((uint)(*(ushort*)((byte*)other + 4)) >= (uint)(*(ushort*)self) && (uint)(*(ushort*)other) <= (uint)(*(ushort*)((byte*)self + 4)) && (uint)(*(ushort*)((byte*)other + 6)) >= (uint)(*(ushort*)((byte*)self + 2)) && (uint)(*(ushort*)((byte*)other + 2)) <= (uint)(*(ushort*)((byte*)self + 6)))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Grows self to the smallest rectangle that covers both. Example: self (5,5,10,10) extended by
	/// other (2,7,12,8) becomes (2,5,12,10). On a tie self keeps its own value, which is the same
	/// number anyway.
	/// </summary>
	internal unsafe static void RectExtend(Rect16* self, Rect16* other)
	{
		uint otherXMin = (uint)(*(ushort*)other);
		uint selfXMin = (uint)(*(ushort*)self);
		int xmin;
		if (selfXMin <= otherXMin)
		{
			xmin = *(ushort*)self;
		}
		else
		{
			xmin = *(ushort*)other;
		}
		*(ushort*)self = (ushort)xmin;
		uint otherYMin = (uint)(*(ushort*)((byte*)other + 2));
		uint selfYMin = (uint)(*(ushort*)((byte*)self + 2));
		int ymin;
		if (selfYMin <= otherYMin)
		{
			ymin = *(ushort*)((byte*)self + 2);
		}
		else
		{
			ymin = *(ushort*)((byte*)other + 2);
		}
		*(ushort*)((byte*)self + 2) = (ushort)ymin;
		uint otherXMax = (uint)(*(ushort*)((byte*)other + 4));
		uint selfXMax = (uint)(*(ushort*)((byte*)self + 4));
		int xmax;
		if (selfXMax > otherXMax)
		{
			xmax = *(ushort*)((byte*)self + 4);
		}
		else
		{
			xmax = *(ushort*)((byte*)other + 4);
		}
		*(ushort*)((byte*)self + 4) = (ushort)xmax;
		uint otherYMax = (uint)(*(ushort*)((byte*)other + 6));
		uint selfYMax = (uint)(*(ushort*)((byte*)self + 6));
		int ymax;
		if (selfYMax > otherYMax)
		{
			ymax = *(ushort*)((byte*)self + 6);
		}
		else
		{
			ymax = *(ushort*)((byte*)other + 6);
		}
		*(ushort*)((byte*)self + 6) = (ushort)ymax;
	}

	/// <summary>
	/// Writes the pointer value count times, 4 bytes apart. The allocator argument is never used.
	/// </summary>
	internal unsafe static void FillN(ph** first, uint count, ph** value, std.ru* allocator)
	{
		ph** dest = first;
		uint remaining = count;
		if (0u < count)
		{
			do
			{
				*(int*)dest = *(int*)value;
				remaining--;
				dest = (ph**)((byte*)dest + 4);
			}
			while (remaining > 0u);
		}
	}

	internal unsafe static void DestroyRange(std.qq* first, std.qq* last, std.qs* allocator)
	{
	}

	/// <summary>
	/// Copies the range as raw bytes, since the elements are plain pointers. Example: 3 elements
	/// from first give size 12 and return dest + 12, and an empty range copies nothing and returns
	/// dest.
	/// </summary>
	internal unsafe static ph** VectorCopy(std.pj* self, ph** first, ph** last, ph** dest)
	{
		uint count = (uint)(int)((long)last - (long)first >> 2);
		int size = (int)count * 4;
		if (count > 0u)
		{
			memmove_s((void*)dest, (uint)size, (void*)first, (uint)size);
		}
		return (ph**)((byte*)dest + size);
	}

	/// <summary>
	/// Fills up to last. last must be reachable from first in 4-byte steps, and first equal to last
	/// writes nothing.
	/// </summary>
	internal unsafe static void Fill(ph** first, ph** last, ph** value)
	{
		ph** dest = first;
		if (first != last)
		{
			do
			{
				*(int*)dest = *(int*)value;
				dest = (ph**)((byte*)dest + 4);
			}
			while (dest != last);
		}
	}

	/// <summary>
	/// Copies [first, last) so that the copy ends at dest. Example: first 0x100, last 0x10C and
	/// dest 0x220 give count 3, size 12 and start 0x214, and 0x214 is returned. memmove_s allows
	/// overlap, so shifting elements right inside one buffer keeps them intact.
	/// </summary>
	internal unsafe static ph** CopyBackward(ph** first, ph** last, ph** dest)
	{
		int count = (int)((long)last - (long)first >> 2);
		int size = count * 4;
		ph** start = (ph**)((byte*)dest - size);
		if (count > 0)
		{
			memmove_s((void*)start, (uint)size, (void*)first, (uint)size);
		}
		return start;
	}

	internal unsafe static void DestroyRange(Rect16* first, Rect16* last, std.rs* allocator)
	{
	}

	internal unsafe static void DestroyRange(ph** first, ph** last, std.ru* allocator)
	{
	}

	/// <summary>
	/// The list's begin is the node pointer stored at offset 4, which is copied into result.
	/// </summary>
	internal unsafe static std.pl.pn* ListBegin(std.pl* self, std.pl.pn* result)
	{
		*(int*)result = *(int*)((byte*)self + 4);
		return result;
	}

	/// <summary>
	/// The setters below store into the same offsets the getters read: 0, 2, 4 and 6.
	/// </summary>
	internal unsafe static void RectXMin(Rect16* self, ushort x)
	{
		*(short*)self = (short)x;
	}

	internal unsafe static void RectYMin(Rect16* self, ushort y)
	{
		*(short*)((byte*)self + 2) = (short)y;
	}

	internal unsafe static void RectXMax(Rect16* self, ushort x)
	{
		*(short*)((byte*)self + 4) = (short)x;
	}

	internal unsafe static void RectYMax(Rect16* self, ushort y)
	{
		*(short*)((byte*)self + 6) = (short)y;
	}

	/// <summary>
	/// Stores x at offset 0 and y at offset 2, the layout that PointX, PointY and the corner
	/// helpers use.
	/// </summary>
	internal unsafe static Point16* InitPoint(Point16* self, ushort x, ushort y)
	{
		*(short*)self = (short)x;
		*(short*)((byte*)self + 2) = (short)y;
		return self;
	}

	/// <summary>
	/// A zeroed iterator holds no node.
	/// </summary>
	internal unsafe static std.pl.pn* InitListIterator(std.pl.pn* self)
	{
		*(int*)self = 0;
		return self;
	}

	/// <summary>
	/// The element is stored 8 bytes into the node, the same offset NodeValue uses.
	/// </summary>
	internal unsafe static pk.EventListener** ListIteratorValue(std.pl.pn* self)
	{
		return (pk.EventListener**)(*(int*)self + 8);
	}

	/// <summary>
	/// Two iterators are equal exactly when they hold the same node pointer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorNotEqual(std.pl.pm* self, std.pl.pm* right)
	{
		return *(int*)self != *(int*)right;
	}

	internal unsafe static std.pl.pn* InitListIterator(std.pl.pn* self, std.py._Node* node)
	{
		*(int*)self = (int)node;
		return self;
	}

	internal unsafe static std.pl.pm* InitListIterator(std.pl.pm* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal unsafe static pk.EventListener** ListIteratorValue(std.pl.pm* self)
	{
		return (pk.EventListener**)(*(int*)self + 8);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorEqual(std.pl.pm* self, std.pl.pm* right)
	{
		return *(int*)self == *(int*)right;
	}

	internal unsafe static pk.EventListener** NodeValue(std.py._Node* node)
	{
		return (pk.EventListener**)((byte*)node + 8);
	}

	internal unsafe static std.pl.pm* InitListIterator(std.pl.pm* self, std.py._Node* node)
	{
		*(int*)self = (int)node;
		return self;
	}

	internal unsafe static uint MaxSize(std.qm* self)
	{
		return 536870911u;
	}

	internal unsafe static uint MaxSize(std.rg* self)
	{
		return 536870911u;
	}

	/// <summary>
	/// The int at arg1 selects the axis: 0 compares the ushorts at offset 4, and anything else
	/// compares those at offset 6. Only arg1's selector is read. The result is -1, 0 or 1. Example:
	/// arg1 {0, 3, ...} against arg2 {?, 7, ...} gives -1.
	/// </summary>
	internal unsafe static int CompareMin(void* arg1, void* arg2)
	{
		int result;
		if (*(int*)arg1 == 0)
		{
			uint right = (uint)(*(ushort*)((byte*)arg2 + 4));
			uint left = (uint)(*(ushort*)((byte*)arg1 + 4));
			if (left < right)
			{
				result = -1;
			}
			else
			{
				result = (left > right) ? 1 : 0;
			}
		}
		else
		{
			uint right = (uint)(*(ushort*)((byte*)arg2 + 4 + 2));
			uint left = (uint)(*(ushort*)((byte*)arg1 + 4 + 2));
			if (left < right)
			{
				result = -1;
			}
			else
			{
				result = (left > right) ? 1 : 0;
			}
		}
		return result;
	}

	/// <summary>
	/// Uses the same axis selector as CompareMin but compares the ushorts at offset 8 (selector 0)
	/// or offset 10. Example: values 9 and 9 give 0.
	/// </summary>
	internal unsafe static int CompareMax(void* arg1, void* arg2)
	{
		int result;
		if (*(int*)arg1 == 0)
		{
			uint right = (uint)(*(ushort*)((byte*)arg2 + 4 + 4));
			uint left = (uint)(*(ushort*)((byte*)arg1 + 4 + 4));
			if (left < right)
			{
				result = -1;
			}
			else
			{
				result = (left > right) ? 1 : 0;
			}
		}
		else
		{
			uint right = (uint)(*(ushort*)((byte*)arg2 + 4 + 6));
			uint left = (uint)(*(ushort*)((byte*)arg1 + 4 + 6));
			if (left < right)
			{
				result = -1;
			}
			else
			{
				result = (left > right) ? 1 : 0;
			}
		}
		return result;
	}

	/// <summary>
	/// Both coordinates become doubles before subtracting, so 2 - 5 gives -3 and does not wrap
	/// around as unsigned. Example: (0,0) and (3,4) give sqrt(25) = 5.
	/// </summary>
	internal unsafe static double PointDistance(Point16* p1, Point16* p2)
	{
		double dx = (double)(uint)(*(ushort*)p1) - (double)(uint)(*(ushort*)p2);
		double dy = (double)(uint)(*(ushort*)((byte*)p1 + 2)) - (double)(uint)(*(ushort*)((byte*)p2 + 2));
		return Math.Sqrt(dy * dy + dx * dx);
	}

	/// <summary>
	/// Returns 2*(ymax - ymin) + 2*(xmax - xmin) in double. Example: (0,0,4,3) gives 2*3 + 2*4 =
	/// 14. A rectangle with max below min gives a negative result.
	/// </summary>
	internal unsafe static double RectPerimeter(Rect16* self)
	{
		return ((double)(uint)(*(ushort*)((byte*)self + 6)) - (double)(uint)(*(ushort*)((byte*)self + 2))) * 2.0 + ((double)(uint)(*(ushort*)((byte*)self + 4)) - (double)(uint)(*(ushort*)self)) * 2.0;
	}

	/// <summary>
	/// Returns the height times the width in double, so (0,0,4,3) gives 12 and a rectangle with no
	/// extent gives 0.
	/// </summary>
	internal unsafe static double RectArea(Rect16* self)
	{
		return ((double)(uint)(*(ushort*)((byte*)self + 6)) - (double)(uint)(*(ushort*)((byte*)self + 2))) * ((double)(uint)(*(ushort*)((byte*)self + 4)) - (double)(uint)(*(ushort*)self));
	}

	/// <summary>
	/// On a tie this returns a, and MaxUShort below returns b.
	/// </summary>
	internal static ushort MinUShort(ushort a, ushort b)
	{
		uint left = (uint)a;
		uint right = (uint)b;
		int result;
		if (left <= right)
		{
			result = (int)a;
		}
		else
		{
			result = (int)b;
		}
		return (ushort)result;
	}

	internal static ushort MaxUShort(ushort a, ushort b)
	{
		uint left = (uint)a;
		uint right = (uint)b;
		int result;
		if (left > right)
		{
			result = (int)a;
		}
		else
		{
			result = (int)b;
		}
		return (ushort)result;
	}

	/// <summary>
	/// These category helpers only return a default tag value and carry no data.
	/// </summary>
	internal unsafe static std._Nonscalar_ptr_iterator_tag PtrCategory(Rect16** first, Rect16** last)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	internal unsafe static std._Scalar_ptr_iterator_tag PtrCategory(ph*** first, ph*** last)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Does the same fill as the shorter FillN. The two tag arguments are never read.
	/// </summary>
	internal unsafe static void FillN(ph** first, uint count, ph** value, std.ru* allocator, std._Scalar_ptr_iterator_tag category, std._Range_checked_iterator_tag checkedTag)
	{
		ph** dest = first;
		uint remaining = count;
		if (0u < count)
		{
			do
			{
				*(int*)dest = *(int*)value;
				remaining--;
				dest = (ph**)((byte*)dest + 4);
			}
			while (remaining > 0u);
		}
	}

	internal unsafe static std.random_access_iterator_tag* IteratorCategory(std.random_access_iterator_tag* self, Rect16** first, Rect16** last)
	{
		return self;
	}

	internal unsafe static std._Undefined_move_tag MoveCategory(Rect16** ptr)
	{
		return default(std._Undefined_move_tag);
	}

	internal unsafe static std._Nonscalar_ptr_iterator_tag PtrCategory(std.qq** first, std.qq** last)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	internal unsafe static void DestroyRange(std.qq* first, std.qq* last, std.qs* allocator, std._Nonscalar_ptr_iterator_tag category)
	{
	}

	/// <summary>
	/// Copies the range as raw bytes and returns the address just past the last element written.
	/// </summary>
	internal unsafe static ph** UninitializedCopy(ph** first, ph** last, ph** dest, std.ru* allocator)
	{
		uint count = (uint)(int)((long)last - (long)first >> 2);
		int size = (int)count * 4;
		if (count > 0u)
		{
			memmove_s((void*)dest, (uint)size, (void*)first, (uint)size);
		}
		return (ph**)((byte*)dest + size);
	}

	/// <summary>
	/// Moves first itself until it reaches last. It has the same precondition as Fill: last must be
	/// reachable in 4-byte steps.
	/// </summary>
	internal unsafe static void FillRange(ph** first, ph** last, ph** value)
	{
		if (first != last)
		{
			do
			{
				*(int*)first = *(int*)value;
				first = (ph**)((byte*)first + 4);
			}
			while (first != last);
		}
	}

	internal unsafe static std.random_access_iterator_tag* IteratorCategory(std.random_access_iterator_tag* self, ph*** first, ph*** last)
	{
		return self;
	}

	internal unsafe static std._Undefined_move_tag MoveCategory(ph*** ptr)
	{
		return default(std._Undefined_move_tag);
	}

	/// <summary>
	/// Does the same byte copy as the shorter CopyBackward. The tags are never read.
	/// </summary>
	internal unsafe static ph** CopyBackward(ph** first, ph** last, ph** dest, std.random_access_iterator_tag destCategory, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag checkedTag)
	{
		int count = (int)((long)last - (long)first >> 2);
		int size = count * 4;
		ph** start = (ph**)((byte*)dest - size);
		if (count > 0)
		{
			memmove_s((void*)start, (uint)size, (void*)first, (uint)size);
		}
		return start;
	}

	internal unsafe static void DestroyRange(Rect16* first, Rect16* last, std.rs* allocator, std._Nonscalar_ptr_iterator_tag category)
	{
	}

	internal unsafe static void DestroyRange(ph** first, ph** last, std.ru* allocator, std._Scalar_ptr_iterator_tag category)
	{
	}

	internal unsafe static ql** UninitializedCopy(ql** first, ql** last, ql** dest, std.rl* allocator)
	{
		uint count = (uint)(int)((long)last - (long)first >> 2);
		int size = (int)count * 4;
		if (count > 0u)
		{
			memmove_s((void*)dest, (uint)size, (void*)first, (uint)size);
		}
		return (ql**)((byte*)dest + size);
	}

	internal unsafe static void FillN(ql** first, uint count, ql** value, std.rl* allocator)
	{
		ql** dest = first;
		uint remaining = count;
		if (0u < count)
		{
			do
			{
				*(int*)dest = *(int*)value;
				remaining--;
				dest = (ql**)((byte*)dest + 4);
			}
			while (remaining > 0u);
		}
	}

	internal unsafe static void DestroyRange(ql** first, ql** last, std.rl* allocator)
	{
	}

	internal unsafe static Point16* RectMinCorner(Rect16* self, Point16* result)
	{
		*(short*)result = *(short*)self;
		*(short*)((byte*)result + 2) = *(short*)((byte*)self + 2);
		return result;
	}

	internal unsafe static Point16* RectMaxCorner(Rect16* self, Point16* result)
	{
		*(short*)result = *(short*)((byte*)self + 4);
		*(short*)((byte*)result + 2) = *(short*)((byte*)self + 6);
		return result;
	}

	internal unsafe static ushort PointX(Point16* self)
	{
		return *(ushort*)self;
	}

	internal unsafe static ushort PointY(Point16* self)
	{
		return *(ushort*)((byte*)self + 2);
	}

	/// <summary>
	/// A null ptr writes nothing and sets constructed, so the finally block skips cleanup.
	/// Otherwise the four 16-bit fields are copied one by one. If something throws before
	/// constructed is set, the finally calls the two-argument delete, which does nothing.
	/// </summary>
	internal unsafe static void ConstructElement(std.rs* allocator, Rect16* ptr, Rect16* value)
	{
		Rect16* target = ptr;
		bool constructed = false;
		try
		{
			if (ptr == null)
			{
				constructed = true;
				return;
			}
			*(short*)ptr = *(short*)value;
			ushort ymin = *(ushort*)((byte*)value + 2);
			*(short*)((byte*)ptr + 2) = (short)ymin;
			ushort xmax = *(ushort*)((byte*)value + 4);
			*(short*)((byte*)ptr + 4) = (short)xmax;
			ushort ymax = *(ushort*)((byte*)value + 6);
			*(short*)((byte*)ptr + 6) = (short)ymax;
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)target, ptr);
			}
		}
	}

	internal unsafe static void DestroyElement(std.rs* allocator, Rect16* ptr)
	{
	}

	internal unsafe static void DestroyElement(std.qs* allocator, std.qq* ptr)
	{
	}

	/// <summary>
	/// dim 0 compares xmin, and any other value compares ymin. The result is -1, 0 or 1. Example:
	/// self xmin 4 against rect xmin 2 gives 1.
	/// </summary>
	internal unsafe static int CompareMinCorner(Rect16* self, Rect16* rect, int dim)
	{
		if (dim == 0)
		{
			uint right = (uint)(*(ushort*)rect);
			uint left = (uint)(*(ushort*)self);
			if (left < right)
			{
				return -1;
			}
			return (left > right) ? 1 : 0;
		}
		uint rightY = (uint)(*(ushort*)((byte*)rect + 2));
		uint leftY = (uint)(*(ushort*)((byte*)self + 2));
		if (leftY < rightY)
		{
			return -1;
		}
		return (leftY > rightY) ? 1 : 0;
	}

	/// <summary>
	/// Works like CompareMinCorner on xmax (dim 0) or ymax. Example: equal ymax with dim 1 gives 0.
	/// </summary>
	internal unsafe static int CompareMaxCorner(Rect16* self, Rect16* rect, int dim)
	{
		if (dim == 0)
		{
			uint right = (uint)(*(ushort*)((byte*)rect + 4));
			uint left = (uint)(*(ushort*)((byte*)self + 4));
			if (left < right)
			{
				return -1;
			}
			return (left > right) ? 1 : 0;
		}
		uint rightY = (uint)(*(ushort*)((byte*)rect + 6));
		uint leftY = (uint)(*(ushort*)((byte*)self + 6));
		if (leftY < rightY)
		{
			return -1;
		}
		return (leftY > rightY) ? 1 : 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool RectContains(Rect16* self, Point16* point)
	{
		uint x = (uint)(*(ushort*)point);
		if (x >= (uint)(*(ushort*)self) && x <= (uint)(*(ushort*)((byte*)self + 4)))
		{
			uint y = (uint)(*(ushort*)((byte*)point + 2));
			if (y >= (uint)(*(ushort*)((byte*)self + 2)) && y <= (uint)(*(ushort*)((byte*)self + 6)))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Writes value count times, 4 bytes apart, starting at first.
	/// </summary>
	internal unsafe static void FillN(ph** first, uint count, ph** value)
	{
		ph** dest = first;
		uint remaining = count;
		if (0u < count)
		{
			do
			{
				*(int*)dest = *(int*)value;
				remaining--;
				dest = (ph**)((byte*)dest + 4);
			}
			while (remaining > 0u);
		}
	}

	/// <summary>
	/// Performs the same raw byte copy as the other UninitializedCopy overloads. The tags are never
	/// read.
	/// </summary>
	internal unsafe static ph** UninitializedCopy(ph** first, ph** last, ph** dest, std.ru* allocator, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag checkedTag)
	{
		uint count = (uint)(int)((long)last - (long)first >> 2);
		int size = (int)count * 4;
		if (count > 0u)
		{
			memmove_s((void*)dest, (uint)size, (void*)first, (uint)size);
		}
		return (ph**)((byte*)dest + size);
	}

	internal unsafe static ph** CopyBackward(ph** first, ph** last, ph** dest, std.random_access_iterator_tag destCategory, std._Scalar_ptr_iterator_tag category, std._Range_checked_iterator_tag checkedTag)
	{
		int count = (int)((long)last - (long)first >> 2);
		int size = count * 4;
		ph** start = (ph**)((byte*)dest - size);
		if (count > 0)
		{
			memmove_s((void*)start, (uint)size, (void*)first, (uint)size);
		}
		return start;
	}

	internal unsafe static std._Scalar_ptr_iterator_tag PtrCategory(ql*** first, ql*** last)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	internal unsafe static ql** UninitializedCopy(ql** first, ql** last, ql** dest, std.rl* allocator, std._Scalar_ptr_iterator_tag category, std._Range_checked_iterator_tag checkedTag)
	{
		uint count = (uint)(int)((long)last - (long)first >> 2);
		int size = (int)count * 4;
		if (count > 0u)
		{
			memmove_s((void*)dest, (uint)size, (void*)first, (uint)size);
		}
		return (ql**)((byte*)dest + size);
	}

	internal unsafe static void FillN(ql** first, uint count, ql** value, std.rl* allocator, std._Scalar_ptr_iterator_tag category, std._Range_checked_iterator_tag checkedTag)
	{
		ql** dest = first;
		uint remaining = count;
		if (0u < count)
		{
			do
			{
				*(int*)dest = *(int*)value;
				remaining--;
				dest = (ql**)((byte*)dest + 4);
			}
			while (remaining > 0u);
		}
	}

	internal unsafe static void DestroyRange(ql** first, ql** last, std.rl* allocator, std._Scalar_ptr_iterator_tag category)
	{
	}

	/// <summary>
	/// Does the same as the allocator overload: a null ptr writes nothing, and the finally cleanup
	/// is the no-op delete.
	/// </summary>
	internal unsafe static void ConstructElement(Rect16* ptr, Rect16* value)
	{
		Rect16* target = ptr;
		bool constructed = false;
		try
		{
			if (ptr == null)
			{
				constructed = true;
				return;
			}
			*(short*)ptr = *(short*)value;
			ushort ymin = *(ushort*)((byte*)value + 2);
			*(short*)((byte*)ptr + 2) = (short)ymin;
			ushort xmax = *(ushort*)((byte*)value + 4);
			*(short*)((byte*)ptr + 4) = (short)xmax;
			ushort ymax = *(ushort*)((byte*)value + 6);
			*(short*)((byte*)ptr + 6) = (short)ymax;
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)target, ptr);
			}
		}
	}

	internal unsafe static void DestroyElement(Rect16* ptr)
	{
	}

	internal unsafe static void DestroyElement(std.qq* ptr)
	{
	}

	internal unsafe static std.random_access_iterator_tag* IteratorCategory(std.random_access_iterator_tag* self, ph*** ptr)
	{
		return self;
	}

	internal unsafe static void FillN(ph** first, uint count, ph** value, std.random_access_iterator_tag category, std._Range_checked_iterator_tag checkedTag)
	{
		ph** dest = first;
		uint remaining = count;
		if (0u < count)
		{
			do
			{
				*(int*)dest = *(int*)value;
				remaining--;
				dest = (ph**)((byte*)dest + 4);
			}
			while (remaining > 0u);
		}
	}

	/// <summary>
	/// Copies bytes just as UninitializedCopy does, and the source range is left as it was.
	/// </summary>
	internal unsafe static ph** UninitializedMove(ph** first, ph** last, ph** dest, std.ru* allocator)
	{
		uint count = (uint)(int)((long)last - (long)first >> 2);
		int size = (int)count * 4;
		if (count > 0u)
		{
			memmove_s((void*)dest, (uint)size, (void*)first, (uint)size);
		}
		return (ph**)((byte*)dest + size);
	}

	internal unsafe static void FillN(ql** first, uint count, ql** value)
	{
		ql** dest = first;
		uint remaining = count;
		if (0u < count)
		{
			do
			{
				*(int*)dest = *(int*)value;
				remaining--;
				dest = (ql**)((byte*)dest + 4);
			}
			while (remaining > 0u);
		}
	}

	/// <summary>
	/// Uses first and count themselves as the cursor and counter. When the loop ends both are past
	/// their end.
	/// </summary>
	internal unsafe static void FillN(ph** first, uint count, ph** value, std._Range_checked_iterator_tag checkedTag)
	{
		if (0u < count)
		{
			do
			{
				*(int*)first = *(int*)value;
				count--;
				first = (ph**)((byte*)first + 4);
			}
			while (count > 0u);
		}
	}

	internal unsafe static ph** UninitializedCopy(ph** first, ph** last, ph** dest, std.ru* allocator, std._Scalar_ptr_iterator_tag category, std._Range_checked_iterator_tag checkedTag)
	{
		uint count = (uint)(int)((long)last - (long)first >> 2);
		int size = (int)count * 4;
		if (count > 0u)
		{
			memmove_s((void*)dest, (uint)size, (void*)first, (uint)size);
		}
		return (ph**)((byte*)dest + size);
	}

	internal unsafe static std.random_access_iterator_tag* IteratorCategory(std.random_access_iterator_tag* self, ql*** ptr)
	{
		return self;
	}

	internal unsafe static void FillN(ql** first, uint count, ql** value, std.random_access_iterator_tag category, std._Range_checked_iterator_tag checkedTag)
	{
		ql** dest = first;
		uint remaining = count;
		if (0u < count)
		{
			do
			{
				*(int*)dest = *(int*)value;
				remaining--;
				dest = (ql**)((byte*)dest + 4);
			}
			while (remaining > 0u);
		}
	}

	internal unsafe static void FillN(ql** first, uint count, ql** value, std._Range_checked_iterator_tag checkedTag)
	{
		if (0u < count)
		{
			do
			{
				*(int*)first = *(int*)value;
				count--;
				first = (ql**)((byte*)first + 4);
			}
			while (count > 0u);
		}
	}

	/// <summary>
	/// The double at offset 0 is the only field the holder helpers touch.
	/// </summary>
	internal unsafe static DoubleHolder* InitDoubleHolder(DoubleHolder* self, double* value)
	{
		*(double*)self = *value;
		return self;
	}

	/// <summary>
	/// Returns a pointer to the stored double, so a caller can write through it as well as read.
	/// </summary>
	internal unsafe static double* DoubleValue(DoubleHolder* self)
	{
		return (double*)self;
	}

	internal unsafe static void DoubleValue(DoubleHolder* self, double* value)
	{
		*(double*)self = *value;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInDllMain()
	{
		// uint.MaxValue means no DllMain reason has been recorded.
		return __native_dllmain_reason != uint.MaxValue;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInProcessAttach()
	{
		return __native_dllmain_reason == 1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInProcessDetach()
	{
		return __native_dllmain_reason == 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInVcclrit()
	{
		return __native_vcclrit_reason != uint.MaxValue;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSafeForManagedCode()
	{
		// A reason of uint.MaxValue, or any recorded vcclrit reason, allows managed code.
		// Otherwise the result is false only for reasons 1 and 0. Example: reason 2 gives true,
		// and reason 1 with no vcclrit reason gives false.
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			return true;
		}
		return __native_dllmain_reason != 1 && __native_dllmain_reason != 0;
	}

	internal unsafe static int NoOpCallback(void* cookie)
	{
		// Ignores cookie and always returns 0.
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ShouldInitialize()
	{
		// The result is true when per-process startup exists and has not run. It is also true when
		// native startup exists, has not run in this module, and the global native state is still
		// uninitialized.
		return (HasPerProcessStartup() && !perProcessInitialized) || (HasNativeStartup() && !nativeInitialized && __native_startup_state == __enative_startup_state.__uninitialized);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GetInitializedFlag()
	{
		// Returns defaultDomainInitialized unchanged.
		return defaultDomainInitialized;
	}

	internal static void ResetInitialized()
	{
		// Each Reset method puts one field back to its starting value and leaves the others alone.
		initialized = 0;
	}

	internal static void ResetUninitialized()
	{
		uninitialized = 0;
	}

	internal static void ResetIsDefaultDomain()
	{
		isDefaultDomain = false;
	}

	internal static void ResetPerProcessState()
	{
		perProcessState = CrtImplementationDetails.Progress.State.NotStarted;
	}

	internal static void ResetNativeState()
	{
		nativeState = CrtImplementationDetails.Progress.State.NotStarted;
	}

	internal static void ResetPerAppDomainState()
	{
		perAppDomainState = CrtImplementationDetails.Progress.State.NotStarted;
	}

	internal static void ResetVtablesState()
	{
		vtablesState = CrtImplementationDetails.Progress.State.NotStarted;
	}

	internal unsafe static void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* self)
	{
		// Sets the message before InitializeProcess, so a failure there is reported with this text
		// when Initialize reads the handle back.
		SetHandleTarget((StringHandle*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitializeProcess();
	}

	[DebuggerStepThrough]
	internal unsafe static void InitializeUninitializer(CrtImplementationDetails.LanguageSupport* self)
	{
		// The message names this step in case the event registration fails.
		SetHandleTarget((StringHandle*)self, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(new EventHandler(DomainUnload));
	}

	internal static void InvokeAppExitCallback()
	{
		// Calls _app_exit_callback directly. Cleanup uses this when a load fails.
		_app_exit_callback();
	}

	/// <summary>
	/// Clears the start-up flags so a later load can initialize again. _cexit runs and the startup
	/// state returns to uninitialized only when ownsNativeStartup is set, and ownsNativeStartup is
	/// cleared so this happens once.
	/// </summary>
	internal unsafe static int NativeExitCallback(void* cookie)
	{
		// The exit callback runs before any flag is cleared.
		_exit_callback();
		perProcessInitialized = false;
		if (ownsNativeStartup)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			ownsNativeStartup = false;
		}
		// Cleared whether or not ownsNativeStartup was set.
		nativeInitialized = false;
		return 0;
	}

	/// <summary>
	/// Runs at most once per domain. Nothing happens if initialization never completed, and the
	/// exchange on uninitialized lets only the first unload event through. The domain count is
	/// decremented before the per-domain exit callback runs, and only the call that brings it to
	/// zero goes on to ExitLastDomain.
	/// </summary>
	[PrePrepareMethod, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void DomainUnload(object source, EventArgs arguments)
	{
		if (initialized != 0 && Interlocked.Exchange(ref uninitialized, 1) == 0)
		{
			// The count goes down before the callback runs, and only the event that brings it to
			// zero calls ExitLastDomain.
			bool lastDomain = Interlocked.Decrement(ref domainCount) == 0;
			_app_exit_callback();
			if (lastDomain)
			{
				ExitLastDomain();
			}
		}
	}

	/// <summary>
	/// Undoes the domain count after a failed load and skips DomainUnload's guards. Any failure
	/// here becomes a FileLoadException that keeps the load error as its inner exception. Its
	/// second catch, for throws that are not Exception objects, passes null as the cleanup failure.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), DebuggerStepThrough]
	internal unsafe static void Cleanup(CrtImplementationDetails.LanguageSupport* self, Exception innerException)
	{
		try
		{
			bool lastDomain = Interlocked.Decrement(ref domainCount) == 0;
			InvokeAppExitCallback();
			if (lastDomain)
			{
				ExitLastDomain();
			}
		}
		catch (Exception exception)
		{
			ThrowCleanupException(innerException, exception);
		}
		catch
		{
			ThrowCleanupException(innerException, null);
		}
	}

	[DebuggerStepThrough, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void Initialize(CrtImplementationDetails.LanguageSupport* self)
	{
		bool registered = false;
		// Marks the following try as a constrained region, so the finally below is prepared before
		// it is entered.
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetHandleTarget((StringHandle*)self, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The increment and the registered flag are set in a finally inside a constrained
			// region, so they always change together. The catch handlers then know whether the
			// count needs undoing.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref domainCount);
				registered = true;
			}
			// Anything thrown from here on is caught below and reported with whatever message the
			// handle then holds.
			InitializeAppDomain(self);
		}
		catch (Exception exception)
		{
			// Cleanup runs only if the count was incremented. A failure in the first
			// SetHandleTarget call leaves domainCount untouched.
			if (registered)
			{
				Cleanup(self, exception);
			}
			// Steps called inside InitializeAppDomain may replace the generic message through
			// SetHandleTarget, so the exception reports the last one set.
			ThrowModuleLoadException(GetHandleTarget((StringHandle*)self), exception);
		}
		catch
		{
			if (registered)
			{
				Cleanup(self, null);
			}
			ThrowModuleLoadException(GetHandleTarget((StringHandle*)self), null);
		}
	}

	internal unsafe static CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* self)
	{
		// The LanguageSupport object is used as a StringHandle, and DestroyLanguageSupport must
		// free it.
		AllocateHandle((StringHandle*)self);
		return self;
	}

	internal unsafe static void DestroyLanguageSupport(CrtImplementationDetails.LanguageSupport* self)
	{
		FreeHandle((StringHandle*)self);
	}

	[DebuggerStepThrough]
	internal unsafe static StringHandle* AllocateHandle(StringHandle* self)
	{
		// Allocates a normal handle with a null target and stores its value as a 4-byte word at
		// self. SetHandleTarget and GetHandleTarget rebuild the handle from that word.
		GCHandle handle = GCHandle.Alloc(null);
		IntPtr pointer = (IntPtr)handle;
		*(int*)self = (int)pointer.ToPointer();
		return self;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeHandle(StringHandle* self)
	{
		IntPtr pointer = new IntPtr(*(int*)self);
		GCHandle handle = (GCHandle)pointer;
		// After freeing, the word is zeroed so self no longer holds the freed handle's value.
		handle.Free();
		*(int*)self = 0;
	}

	[DebuggerStepThrough]
	internal unsafe static StringHandle* SetHandleTarget(StringHandle* self, string t)
	{
		IntPtr pointer = new IntPtr(*(int*)self);
		GCHandle handle = (GCHandle)pointer;
		// Replaces any earlier message, so only the latest text is kept.
		handle.Target = t;
		return self;
	}

	internal unsafe static string GetHandleTarget(StringHandle* self)
	{
		IntPtr pointer = new IntPtr(*(int*)self);
		// Returns null if no text was ever set.
		return (string)((GCHandle)pointer).Target;
	}

	internal unsafe static void _AtModuleExit_m(delegate*<void> pf)
	{
		// Any non-zero result from registering the exit function is treated as failure and ends
		// the process through abort.
		if (_atexit_m_appdomain(pf) != 0)
		{
			abort();
		}
	}

	/// <summary>
	/// A node holds the next pointer at offset 0 and the facet at offset 4, the same layout
	/// RegisterFacet writes by hand.
	/// </summary>
	internal unsafe static std._Fac_node* InitFacNode(std._Fac_node* self, std._Fac_node* next, std.locale.facet* facet)
	{
		*(int*)self = (int)next;
		*(int*)((byte*)self + 4) = (int)facet;
		return self;
	}

	internal unsafe static void _Fac_tidy_m()
	{
		bool locked = false;
		int lockKind = 0;
		// The native lock is taken inside a finally, so locked is true exactly when LockitEnter
		// has run, and the outer finally leaves only a lock that was entered.
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				LockitEnter(lockKind);
				locked = true;
			}
			while (_Fac_head != null)
			{
				// The head moves to the next node before the old one is deleted, so _Fac_head never
				// points at freed memory.
				std._Fac_node* node = _Fac_head;
				_Fac_head = (std._Fac_node*)(*(int*)_Fac_head);
				DeleteFacNode(node, 1u);
			}
		}
		finally
		{
			if (locked)
			{
				LockitLeave(lockKind);
			}
		}
	}

	/// <summary>
	/// Bit 0 of flags decides whether the node's memory is freed after DestroyFacNode runs. With it
	/// clear, only DestroyFacNode runs.
	/// </summary>
	internal unsafe static void* DeleteFacNode(std._Fac_node* self, uint flags)
	{
		DestroyFacNode(self);
		if ((flags & 1u) != 0)
		{
			delete(self);
		}
		return self;
	}

	/// <summary>
	/// Pushes facet onto the head of the list at _Fac_head. The tidy routine is queued with the module
	/// exit list each time the list goes from empty to non-empty.
	/// </summary>
	internal unsafe static void RegisterFacet(std.locale.facet* facet)
	{
		if (_Fac_head == null)
		{
			_AtModuleExit_m((delegate*<void>)(&_Fac_tidy_m));
		}
		// The 8 bytes hold the next pointer at 0 and the facet at 4, so the new node links to the
		// old head.
		std._Fac_node* node = (std._Fac_node*)@new(8u);
		bool constructed = false;
		std._Fac_node* result;
		try
		{
			if (node != null)
			{
				*(int*)node = (int)_Fac_head;
				*(int*)((byte*)node + 4) = (int)facet;
				result = node;
			}
			else
			{
				result = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(node);
			}
		}
		// The head is updated only after the node is filled in.
		_Fac_head = result;
	}

	[SpecialName]
	internal unsafe static std.gz* AssignAllocator(std.gz* self, std.gz* other)
	{
		return self;
	}

	[DebuggerStepThrough]
	internal unsafe static ValueType GetLockHandle()
	{
		// Returns the boxed GCHandle when a lock handle exists and null when it does not.
		if (lockHandle != null)
		{
			IntPtr pointer = new IntPtr(lockHandle);
			return GCHandle.FromIntPtr(pointer);
		}
		return null;
	}

	[DebuggerStepThrough]
	internal unsafe static void SetLockObject(object value)
	{
		// Drops the old handle value before AllocateLockHandle stores the new one.
		lockHandle = null;
		AllocateLockHandle(value);
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasLockObject()
	{
		// Returns true when GetLockObject gives a non-null object.
		return GetLockObject() != null;
	}

	/// <summary>
	/// The first reference creates the lock object and restarts the count at zero, and each call
	/// then adds one. RemoveLockReference or ReleaseLock hands over to FreeLockHandle when the count
	/// returns to zero, so calls must be paired.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void AddLockReference()
	{
		if (!HasLockObject())
		{
			object lockObject = new object();
			lockHandle = null;
			AllocateLockHandle(lockObject);
			// A freshly created lock object has no references yet, so the count starts again at 0
			// before the increment below.
			lockCount = 0;
		}
		lockCount += 1;
	}

	[DebuggerStepThrough]
	internal static void RemoveLockReference()
	{
		// The handle is freed only on the step from 1 to 0. An extra call takes the count to -1
		// and frees nothing.
		lockCount--;
		if (lockCount == 0)
		{
			FreeLockHandle();
		}
	}

	[DebuggerStepThrough]
	internal static void EnterLock()
	{
		// Expects a lock object to exist. TryEnterLock checks for one first.
		Monitor.Enter(GetLockObject());
	}

	[DebuggerStepThrough]
	internal static void ExitLock()
	{
		Monitor.Exit(GetLockObject());
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterLock()
	{
		// Returns false, without entering, when there is no lock object.
		bool result = false;
		if (HasLockObject())
		{
			Monitor.Enter(GetLockObject());
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock()
	{
		// Exits only when a lock object exists and reports whether it did.
		bool result = false;
		if (HasLockObject())
		{
			Monitor.Exit(GetLockObject());
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool InitializeLock()
	{
		// Adds a reference, creating the lock object on first use, and reports whether one now
		// exists.
		AddLockReference();
		return HasLockObject();
	}

	[DebuggerStepThrough]
	internal static void ReleaseLock()
	{
		// The body is the same as RemoveLockReference: the lock handle is freed when the count
		// reaches 0.
		lockCount--;
		if (lockCount == 0)
		{
			FreeLockHandle();
		}
	}

	/// <summary>
	/// Sets up an empty exit list with room for 32 function pointers. The pointer is stored encoded,
	/// and begin equal to end means no entries. Returns 0 and allocates nothing when the lock object
	/// could not be set up.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		int result = 0;
		if (InitializeLock())
		{
			// Room for 32 pointers, which is 128 bytes when pointers are 4 bytes.
			IntPtr memory = Marshal.AllocHGlobal(32 * sizeof(void*));
			__onexitbegin_m = (void**)_encode_pointer(memory.ToPointer());
			// Begin equal to end marks the new list as empty.
			__onexitend_m = __onexitbegin_m;
			__exit_list_size = 32u;
			result = 1;
		}
		return result;
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		// Sets up the per-domain list the same way as _initatexit_m. Unlike _initatexit_m, it
		// returns 1 whether or not the lock was set up.
		if (InitializeLock())
		{
			IntPtr memory = Marshal.AllocHGlobal(32 * sizeof(void*));
			void** list = (void**)_encode_pointer(memory.ToPointer());
			__onexitbegin_app_domain = list;
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		// Returns the module containing CrtImplementationDetails.ThisModule, the module whose
		// methods ResolveFunctionPointer resolves.
		return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
	{
		// The pointer's value is read as a metadata method token in this module, resolved to a
		// method handle, and replaced with that method's native entry point.
		IntPtr functionPointer = GetThisModuleHandle().ResolveMethodHandle((int)(uint)methodToken).GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
