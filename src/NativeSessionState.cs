/*
 * Declares NativeSessionState as an opaque, 131-byte native C++ value type.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using d;

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 131)]
internal struct NativeSessionState
{
	private long alignment;
}
