/*
 * Opaque native C++ value types used across this module, including COM runtime-host interfaces,
 * Win32 and CRT structures, and RTTI descriptors. Each type holds one private field only to set
 * alignment, and StructLayout Size sets its byte count. Managed code can keep them by value or
 * pointer without seeing their members.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 52)]
internal struct NativeCounterBlock
{
	private int alignment;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct NativeResponseInfo
{
	private long alignment;
}

[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 135)]
internal struct NativeTransferState
{
	private long alignment;
}

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal struct NativeChannelInfo
{
	private long alignment;
}

[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 37)]
internal struct NativeRecordHeader
{
	private long alignment;
}

[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 38)]
internal struct NativeRequestInfo
{
	private long alignment;
}

/// <summary>
/// Int fields give these types 4-byte alignment rather than 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct NativeSmallRecord
{
	private int alignment;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct NativeMediumRecord
{
	private int alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal struct NativeIndexRecord
{
	private int alignment;
}

[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 56)]
internal struct NativeStatusBlock
{
	private long alignment;
}

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 60)]
[NativeCppClass]
internal struct NativeCacheEntry
{
	private long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 52)]
[NativeCppClass]
internal struct NativeOffsetRecord
{
	private int alignment;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct NativeFlagRecord
{
	private int alignment;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 95)]
[UnsafeValueType]
internal struct NativeSecurityContext
{
	private long alignment;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 51)]
[UnsafeValueType]
internal struct NativeConfigBlock
{
	private long alignment;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 99)]
[UnsafeValueType]
internal struct NativeDeviceState
{
	private long alignment;
}

/// <summary>
/// Eight bytes, one 64-bit pointer, is the layout of a COM interface object, which is just its
/// vtable pointer.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ICLRRuntimeHost
{
	private long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ICorRuntimeHost
{
	private long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IUnknown
{
	private long alignment;
}

/// <summary>
/// Public because LicenseManagerM exposes a pointer to it; its 32 bytes match the size
/// LicenseManagerM passes to Module1.delete.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 32)]
public struct LicenseManager2
{
	private long alignment;
}

/// <summary>
/// Public because meSyncM.GetNativeSync returns a pointer to it.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 56)]
public struct MESync
{
	private long alignment;
}

/// <summary>
/// Sixteen bytes: the two 64-bit pointers of the Win32 exception-pointers record.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct _EXCEPTION_POINTERS
{
	private long alignment;
}

/// <summary>
/// A GUID is 16 bytes, with 4-byte alignment from its leading 32-bit field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[UnsafeValueType]
internal struct _GUID
{
	private int alignment;
}

/// <summary>
/// The DOS header is 64 bytes of mostly 16-bit fields, hence the short field.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 64)]
[UnsafeValueType]
internal struct _IMAGE_DOS_HEADER
{
	private short alignment;
}

/// <summary>
/// Forty bytes is the size of a Win32 critical section on 64-bit Windows.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct _RTL_CRITICAL_SECTION
{
	private long alignment;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct __s_GUID
{
	private int alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct __std_exception_data
{
	private long alignment;
}

/// <summary>
/// The RTTI and throw-info descriptors use int alignment because their fields are 32-bit values.
/// </summary>
[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct _s__CatchableType
{
	private int alignment;
}

[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct _s__RTTIBaseClassDescriptor2
{
	private int alignment;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct _s__RTTIClassHierarchyDescriptor
{
	private int alignment;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct _s__RTTICompleteObjectLocator2
{
	private int alignment;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct _s__ThrowInfo
{
	private int alignment;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeHandleRecord
{
	private long alignment;
}
