/*
 * Declares boost::exception_ptr as an opaque 16-byte native C++ value type.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace boost
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct exception_ptr
	{
		private long alignment;
	}
}
