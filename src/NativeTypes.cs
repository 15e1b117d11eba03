// The native types that Module1 names, declared as opaque value types. A size is given only where
// Module1's own offsets show a layout; the other types are only ever handled through pointers.
using System.Runtime.InteropServices;

/// <summary>
/// Native start-up moves __native_startup_state from __uninitialized through __initializing to
/// __initialized, and the start tests expect __uninitialized again after the last domain unloads.
/// </summary>
internal enum __enative_startup_state
{
	__uninitialized,
	__initializing,
	__initialized
}

/// <summary>
/// Holds the four coordinates InitRect takes; ComparatorsOrderEachAxis places one in the two ints
/// after an axis int, which these eight bytes fit.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Rect16 { }
/// <summary>
/// Holds the two coordinates InitPoint takes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct Point16 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct DoubleHolder { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct StringHandle { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct po { }
/// <summary>
/// The pointer test stores a value above 32 bits in one and reads all 64 bits back.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CamAtomicInt64 { }
/// <summary>
/// ConstructRefVecNotifier is expected to zero all eight bytes of the copy, whatever they held.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CamRefVecNotifier { }

// Shared and weak pointers: word 0 is the target, word 4 the count block.
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ct { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct cw { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct db { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct fq { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct fs { }
/// <summary>
/// ConstructSharedPtr puts the target's address in word 4, as the pointer test checks, and the
/// count lives in the target's own first word.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CamCrsPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gc { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ge { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gg { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gh { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gj { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gl { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gn { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gp { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gt { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct oz { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct pb { }

internal struct ph { }
internal struct ql { }
internal struct pg { }
internal struct RectProcessor { }
internal struct null_proxy { }
internal struct _s__ThrowInfo { }
internal struct _EXCEPTION_POINTERS { }
internal struct CamClass { }
internal struct CamCrs { }
internal struct CamException { }
internal struct CamIntRect { }
internal struct CamMrSID { }
internal struct CamMrSIDQuery { }
internal struct CamRect { }
internal struct CamRefCnt { }
internal struct CamString { }
internal struct CamTransform2 { }
/// <summary>
/// The pointer test sets its first word to 1 and expects AssignWeakPtr to raise it and
/// ReleaseWeakPtr to lower it, the block being freed when the last reference goes.
/// </summary>
internal struct CamWRefData { }
internal struct CamXIndexOutOfBounds { }
internal struct CamXNotSupported { }
internal struct CamXPropertyFrozen { }
internal struct CamXPropertyReadOnly { }
internal struct CamXReadOnly { }

internal struct pk
{
	internal struct EventListener { }
}

namespace CrtImplementationDetails
{
	/// <summary>
	/// Module1 treats its four bytes as a StringHandle holding the message for the load phase under
	/// way.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct LanguageSupport { }

	internal struct Progress
	{
		/// <summary>
		/// A phase is set to Started before its work and Finished after it, so one left at Started
		/// had its work throw.
		/// </summary>
		internal enum State
		{
			NotStarted,
			Started,
			Finished
		}
	}

	internal class ThisModule { }
}

namespace std
{
	// Vectors: word 4 is the first element, word 8 one past the last, word 12 the end of storage.
	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct qe { }
	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct qp { }
	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct pj { }

	// Iterators: word 0 is the position.
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct qz { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct rb { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct oa { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ob { }

	// A facet node: word 0 is the next node, word 4 the facet.
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Fac_node { }

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct pl
	{
		[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct pn { }
		[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct pm { }
	}

	internal struct py
	{
		/// <summary>
		/// The list test allocates 12 bytes per node: word 0 links to the next node and NodeValue
		/// returns the address 8 bytes in.
		/// </summary>
		internal struct _Node { }
	}

	internal struct locale
	{
		/// <summary>
		/// RegisterFacet links each facet into the list headed by _Fac_head, newest first.
		/// </summary>
		internal struct facet { }
	}

	internal struct basic_string { }
	internal struct s { }
	internal struct hu { }
	internal struct gz { }
	internal struct qm { }
	internal struct qq { }
	internal struct qs { }
	internal struct qu { }
	internal struct ra { }
	internal struct rg { }
	internal struct rl { }
	internal struct rs { }
	internal struct ru { }
	internal struct exception { }
	/// <summary>
	/// LogicErrorWhat and RuntimeErrorWhat read the message stored 12 bytes in, in the layout the
	/// exception helper test builds.
	/// </summary>
	internal struct logic_error { }
	internal struct runtime_error { }
	internal struct _Container_base_aux { }
	internal struct _Nonscalar_ptr_iterator_tag { }
	internal struct _Range_checked_iterator_tag { }
	internal struct _Scalar_ptr_iterator_tag { }
	internal struct _Undefined_move_tag { }
	internal struct random_access_iterator_tag { }
}

namespace boost
{
	/// <summary>
	/// DestroyBadWeakPtr, with word 8 set as the test sets it, frees the message at offset 4 and
	/// clears both words.
	/// </summary>
	internal struct bad_weak_ptr { }
}

namespace boost.io
{
	internal struct format_error { }
	internal struct bad_format_string { }
}

namespace boost.exception_detail
{
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct em { }
	internal struct error_info_container { }
}

namespace tbb
{
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct co { }
}

namespace tbb.@internal
{
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct eq { }
}
