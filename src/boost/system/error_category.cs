/*
 * Declares boost::system::error_category as an opaque 32-byte native C++ value type.
 */
namespace boost.system
{
	using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;

	[StructLayout(LayoutKind.Sequential, Size = 32)]
	[NativeCppClass]
	internal struct error_category
	{
		private long alignment;
	}
}
