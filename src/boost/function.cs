/*
 * Opaque native C++ value types across the boost, boost.detail and boost.detail.function
 * namespaces. Each has a fixed byte size, 8-byte alignment and no visible members.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace boost
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct ExceptionPtrHolder
	{
		private long alignment;
	}
}
namespace boost.detail
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct sp_counted_base
	{
		private long alignment;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct shared_count
	{
		private long alignment;
	}

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[NativeCppClass]
	internal struct SpCountedImpl
	{
		private long alignment;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct SpCountedDeleter
	{
		private long alignment;
	}
}
namespace boost.detail.function
{
	/// <summary>
	/// Explicit layout puts the lone long at offset 0 inside 32 bytes, and UnsafeValueType marks
	/// the buffer as one that could overrun.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 32)]
	[NativeCppClass]
	[UnsafeValueType]
	internal struct function_buffer
	{
		[FieldOffset(0)]
		private long alignment;
	}
}
