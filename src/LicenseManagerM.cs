/*
 * Owns a native LicenseManager2 that getLM2 creates lazily, and passes it to Module1 for logout
 * and the module and server-licence queries. Close frees it and clears NativeManager, so a second
 * Close does nothing, but any later query builds a new one.
 */
using System;
using System.Runtime.ExceptionServices;

public partial class LicenseManagerM : IDisposable
{
	public unsafe void Close()
	{
		LicenseManager2* ptr = NativeManager;
		if (ptr != null)
		{
			Module1.zv(ptr);
			// 32 matches the Size declared for LicenseManager2.
			Module1.delete(ptr, 32ul);
			NativeManager = null;
		}
	}

	public unsafe void logout()
	{
		Module1.aaa(getLM2());
	}

	public unsafe LicenseManager2* NativeManager;

	public unsafe LicenseManagerM()
	{
		NativeManager = null;
	}

	public unsafe bool checkModule(int moduleId)
	{
		return Module1.aaf(getLM2(), moduleId);
	}

	public unsafe bool isServerLicense()
	{
		return Module1.aah(getLM2());
	}

	/// <summary>
	/// Made on first use, joined to the licence manager from getLM; Close releases it.
	/// </summary>
	public unsafe LicenseManager2* getLM2()
	{
		if (NativeManager == null)
		{
			NativeManager = Module1.LicenseManager2Create(getLM());
		}
		return NativeManager;
	}

	public unsafe global::licmgr.LicenseManager* getLM()
	{
		return Module1.zq(false);
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose(bool disposing)
	{
		// Both branches call Close, so the finalizer also frees the native object.
		if (disposing)
		{
			Close();
		}
		else
		{
			Close();
		}
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	~LicenseManagerM()
	{
		Dispose(disposing: false);
	}
}
