/*
 * Opaque value types for native C++ objects in the ATL namespace. Managed code can embed them or
 * point to them without seeing any members. StructLayout Size sets each type's byte count, and the
 * single private field sets its alignment.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ATL
{
	/// <summary>
	/// The private long is never read; it only gives 8-byte alignment, while Size fills out the
	/// native size, here 8 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct AtlHandleHolder
	{
		private long alignment;
	}

	/// <summary>
	/// An int field gives this type 4-byte alignment instead of 8.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct CAtlException
	{
		private int alignment;
	}

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[NativeCppClass]
	internal struct CStringData
	{
		private long alignment;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct CWin32Heap
	{
		private long alignment;
	}

	/// <summary>
	/// UnsafeValueType marks a struct holding a fixed buffer that could overrun, so the runtime can
	/// guard it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 48)]
	[UnsafeValueType]
	[NativeCppClass]
	internal struct CAtlStringMgr
	{
		private long alignment;
	}

	[UnsafeValueType]
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	[NativeCppClass]
	internal struct CNilStringData
	{
		private long alignment;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct AtlPointerHolder
	{
		private long alignment;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct AtlLengthHolder
	{
		private long alignment;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct AtlCountHolder
	{
		private long alignment;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 96)]
	internal struct CAtlBaseModule
	{
		private long alignment;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct IAtlStringMgr
	{
		private long alignment;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 72)]
	internal struct CAtlComModule
	{
		private long alignment;
	}

	/// <summary>
	/// At 264 bytes this is the largest type declared here.
	/// </summary>
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 264)]
	[UnsafeValueType]
	internal struct AtlBufferState
	{
		private long alignment;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 64)]
	internal struct _ATL_OBJMAP_ENTRY110
	{
		private long alignment;
	}
}
