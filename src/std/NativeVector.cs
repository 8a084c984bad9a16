/*
 * Opaque 24-byte native vector that callers keep on their stack, fill through Module1 and then
 * pass to Destroy; Assign takes pointers to the target and the source.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace std
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	public struct NativeVector
	{
		private long alignment;

		[SpecialName]
		public static unsafe void Assign(NativeVector* target, NativeVector* source)
		{
			Module1.ti(target, source);
		}

		[SpecialName]
		public static unsafe void Destroy(NativeVector* vector)
		{
			Module1.tv(vector);
		}
	}
}
