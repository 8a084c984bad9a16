/*
 * Declares boost::exception as an opaque 40-byte native C++ value type.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace boost
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 40)]
	internal struct exception
	{
		private long alignment;
	}
}
