using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// The part of Module1 that holds the module's start-up state, its start, its exit lists and the
/// helpers that the rest of the class calls.
/// </summary>
internal partial class Module1
{
	/// <summary>
	/// The native library that every import of the module names: stubs/module1native.c here.
	/// </summary>
	internal const string NativeLibrary = "module1native";

	[FixedAddressValueType]
	internal static uint __native_dllmain_reason = uint.MaxValue;

	[FixedAddressValueType]
	internal static uint __native_vcclrit_reason = uint.MaxValue;

	[FixedAddressValueType]
	internal static __enative_startup_state __native_startup_state;

	/// <summary>
	/// Per-process start-up done.
	/// </summary>
	[FixedAddressValueType]
	internal static bool perProcessInitialized;

	/// <summary>
	/// Native start-up done.
	/// </summary>
	[FixedAddressValueType]
	internal static bool nativeInitialized;

	/// <summary>
	/// Native start-up done by this module, so its exit runs _cexit.
	/// </summary>
	[FixedAddressValueType]
	internal static bool ownsNativeStartup;

	/// <summary>
	/// Set when the default domain's start-up completes; GetInitializedFlag reports it.
	/// </summary>
	[FixedAddressValueType]
	internal static bool defaultDomainInitialized;

	/// <summary>
	/// The number of domains that loaded the module.
	/// </summary>
	[FixedAddressValueType]
	internal static int domainCount;

	/// <summary>
	/// The process exit list: begin and end, kept encoded, and its capacity.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void** __onexitbegin_m;

	[FixedAddressValueType]
	internal static unsafe void** __onexitend_m;

	[FixedAddressValueType]
	internal static uint __exit_list_size;

	/// <summary>
	/// The head of the facet list.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe std._Fac_node* _Fac_head;

	/// <summary>
	/// The module's start: the first use of Module1 initializes the module.
	/// </summary>
	unsafe static Module1()
	{
		CrtImplementationDetails.LanguageSupport languageSupport;
		ConstructLanguageSupport(&languageSupport);
		try
		{
			Initialize(&languageSupport);
		}
		finally
		{
			DestroyLanguageSupport(&languageSupport);
		}
	}

	internal unsafe static void AllocateLockHandle(object value)
	{
		lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	internal unsafe static object GetLockObject()
	{
		if (lockHandle == null)
		{
			return null;
		}
		return GCHandle.FromIntPtr(new IntPtr(lockHandle)).Target;
	}

	internal unsafe static void FreeLockHandle()
	{
		GCHandle.FromIntPtr(new IntPtr(lockHandle)).Free();
		lockHandle = null;
	}

	/// <summary>
	/// The module has per-process start-up work.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasPerProcessStartup()
	{
		return true;
	}

	/// <summary>
	/// The module has native start-up work.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasNativeStartup()
	{
		return true;
	}

	/// <summary>
	/// The process-wide start-up, run from the default domain: the native phase, then the
	/// per-process phase, each only once.
	/// </summary>
	internal static void InitializeProcess()
	{
		if (ShouldInitialize())
		{
			if (!nativeInitialized)
			{
				nativeState = CrtImplementationDetails.Progress.State.Started;
				__native_startup_state = __enative_startup_state.__initializing;
				__native_startup_state = __enative_startup_state.__initialized;
				nativeInitialized = true;
				ownsNativeStartup = true;
				nativeState = CrtImplementationDetails.Progress.State.Finished;
			}
			if (!perProcessInitialized)
			{
				perProcessState = CrtImplementationDetails.Progress.State.Started;
				_initatexit_m();
				perProcessInitialized = true;
				perProcessState = CrtImplementationDetails.Progress.State.Finished;
			}
		}
		defaultDomainInitialized = true;
	}

	internal unsafe static void InitializeAppDomain(CrtImplementationDetails.LanguageSupport* self)
	{
		isDefaultDomain = AppDomain.CurrentDomain.IsDefaultAppDomain();
		if (isDefaultDomain)
		{
			InitializeDefaultAppDomain(self);
		}
		SetHandleTarget((StringHandle*)self, "The C++ module failed to load during appdomain initialization.\n");
		perAppDomainState = CrtImplementationDetails.Progress.State.Started;
		_initatexit_app_domain();
		perAppDomainState = CrtImplementationDetails.Progress.State.Finished;
		initialized = 1;
		InitializeUninitializer(self);
	}

	/// <summary>
	/// Appends pf, encoded, to the domain's exit list and doubles the list when it is full. Returns
	/// non-zero when there is no lock object or no list to append to.
	/// </summary>
	internal unsafe static int _atexit_m_appdomain(delegate*<void> pf)
	{
		if (!TryEnterLock())
		{
			return -1;
		}
		try
		{
			if (__onexitbegin_app_domain == null)
			{
				return -1;
			}
			void** begin = (void**)_decode_pointer(__onexitbegin_app_domain);
			void** end = (void**)_decode_pointer(__onexitend_app_domain);
			uint count = (uint)(end - begin);
			if (count == __exit_list_size_app_domain)
			{
				__exit_list_size_app_domain *= 2u;
				IntPtr memory = Marshal.ReAllocHGlobal((IntPtr)begin, (IntPtr)(__exit_list_size_app_domain * sizeof(void*)));
				begin = (void**)memory.ToPointer();
				end = begin + count;
				__onexitbegin_app_domain = (void**)_encode_pointer(begin);
			}
			*end = _encode_pointer(pf);
			__onexitend_app_domain = (void**)_encode_pointer(end + 1);
			return 0;
		}
		finally
		{
			TryExitLock();
		}
	}

	/// <summary>
	/// Runs the domain's exit list newest first, then frees it and gives back the lock reference
	/// that _initatexit_app_domain took.
	/// </summary>
	internal unsafe static void _app_exit_callback()
	{
		if (__onexitbegin_app_domain != null)
		{
			try
			{
				RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain);
			}
			finally
			{
				__exit_list_size_app_domain = 0u;
				ReleaseLock();
			}
		}
	}

	/// <summary>
	/// Runs the process exit list newest first, then frees it and gives back the lock reference
	/// that _initatexit_m took.
	/// </summary>
	internal unsafe static void _exit_callback()
	{
		if (__onexitbegin_m != null)
		{
			try
			{
				RunExitList(ref __onexitbegin_m, ref __onexitend_m);
			}
			finally
			{
				__exit_list_size = 0u;
				RemoveLockReference();
			}
		}
	}

	/// <summary>
	/// Calls each decoded entry from the end back to begin, then frees the list and clears both
	/// encoded words, even when an entry throws.
	/// </summary>
	internal unsafe static void RunExitList(ref void** encodedBegin, ref void** encodedEnd)
	{
		void** begin = (void**)_decode_pointer(encodedBegin);
		void** end = (void**)_decode_pointer(encodedEnd);
		try
		{
			while (--end >= begin)
			{
				delegate*<void> pf = (delegate*<void>)_decode_pointer(*end);
				pf();
			}
		}
		finally
		{
			Marshal.FreeHGlobal((IntPtr)begin);
			encodedBegin = null;
			encodedEnd = null;
		}
	}

	/// <summary>
	/// The last domain's exit.
	/// </summary>
	internal unsafe static void ExitLastDomain()
	{
		NativeExitCallback(null);
	}

	/// <summary>
	/// A facet node's destructor: deletes the facet held in word 4.
	/// </summary>
	internal unsafe static void DestroyFacNode(std._Fac_node* node)
	{
		uint facet = (uint)(*(int*)((byte*)node + 4));
		delete((void*)facet);
	}

	/// <summary>
	/// Storage for count 8-byte elements. Throws, as operator new does, when there is no room.
	/// </summary>
	internal unsafe static std.qq* Allocate(std.qs* allocator, uint count)
	{
		std.qq* ptr = (std.qq*)@new(count * 8u);
		if (ptr == null)
		{
			throw new OutOfMemoryException();
		}
		return ptr;
	}

	/// <summary>
	/// A vector was asked to grow past MaxSize.
	/// </summary>
	internal static void ThrowVectorTooLong()
	{
		throw new InvalidOperationException("vector<T> too long");
	}
}
