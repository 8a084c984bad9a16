/*
 * Opaque native C++ value types in boost's exception_detail namespace. Each is sized by its
 * StructLayout and aligned to 8 bytes by one private long, so it can be embedded or pointed to
 * without exposing members.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace boost.exception_detail
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 64)]
	internal struct bad_alloc_
	{
		private long alignment;
	}

	[StructLayout(LayoutKind.Sequential, Size = 64)]
	[NativeCppClass]
	internal struct bad_exception_
	{
		private long alignment;
	}

	/// <summary>
	/// Eight bytes is the size of one 64-bit pointer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct clone_base
	{
		private long alignment;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 88)]
	internal struct ErrorInfoInjector
	{
		private long alignment;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 88)]
	internal struct ErrorInfoWrapper
	{
		private long alignment;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct error_info_container
	{
		private long alignment;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct ExceptionDataHolder
	{
		private long alignment;
	}
}
