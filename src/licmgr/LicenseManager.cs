/*
 * Declares licmgr.LicenseManager as an opaque, public, 200-byte native C++ value type.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace licmgr
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 200)]
	[UnsafeValueType]
	public struct LicenseManager
	{
		private long alignment;
	}
}
