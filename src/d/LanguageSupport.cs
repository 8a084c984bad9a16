/*
 * Declares d.LanguageSupport as an opaque 8-byte native C++ value type.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace d
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct LanguageSupport
	{
		private long alignment;
	}
}
