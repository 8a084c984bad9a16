using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using d;
using VdcCommon;
using std;

/// <summary>
/// The module's native side: its global functions. A native object is a zeroed block of its
/// declared Size in unmanaged memory.
/// </summary>
internal static class Module1
{
	private static unsafe global::licmgr.LicenseManager* licenseManager;

	internal static unsafe void* @new(ulong size)
	{
		byte* ptr = (byte*)Marshal.AllocHGlobal((IntPtr)(long)size);
		for (ulong i = 0; i < size; i++)
		{
			ptr[i] = 0;
		}
		return ptr;
	}

	internal static unsafe void delete(void* ptr, ulong size)
	{
		Marshal.FreeHGlobal((IntPtr)ptr);
	}

	/// <summary>
	/// The process's licence manager, made on the first call and released when the process exits or
	/// the domain unloads; release frees it at once.
	/// </summary>
	internal static unsafe global::licmgr.LicenseManager* zq(bool release)
	{
		if (release && licenseManager != null)
		{
			delete(licenseManager, 200ul);
			licenseManager = null;
		}
		else if (!release && licenseManager == null)
		{
			licenseManager = (global::licmgr.LicenseManager*)@new(200ul);
			ModuleUninitializer._ModuleUninitializer.AddHandler(delegate
			{
				zq(true);
			});
		}
		return licenseManager;
	}

	/// <summary>
	/// A LicenseManager2 holds the licence manager that it is joined to.
	/// </summary>
	internal static unsafe LicenseManager2* LicenseManager2Create(global::licmgr.LicenseManager* manager)
	{
		LicenseManager2* ptr = (LicenseManager2*)@new(32ul);
		*(global::licmgr.LicenseManager**)ptr = manager;
		return ptr;
	}

	internal static unsafe void zv(LicenseManager2* ptr)
	{
		*(global::licmgr.LicenseManager**)ptr = null;
	}

	internal static unsafe void aaa(LicenseManager2* ptr)
	{
		global::licmgr.LicenseServer.Logout();
	}

	internal static unsafe bool aaf(LicenseManager2* ptr, int moduleId)
	{
		return global::licmgr.LicenseServer.CheckModule(moduleId);
	}

	internal static unsafe bool aah(LicenseManager2* ptr)
	{
		return global::licmgr.LicenseServer.IsServerLicense();
	}

	/// <summary>
	/// A native vector of strings holds an unmanaged array of unmanaged strings and its count.
	/// </summary>
	internal static unsafe void ti(NativeVector* target, NativeVector* source)
	{
		tv(target);
		foreach (string item in VectorToArray(source))
		{
			VectorPush(target, item);
		}
	}

	internal static unsafe void tv(NativeVector* vector)
	{
		IntPtr* fields = (IntPtr*)vector;
		for (long i = 0; i < (long)fields[1]; i++)
		{
			Marshal.FreeHGlobal(((IntPtr*)fields[0])[i]);
		}
		Marshal.FreeHGlobal(fields[0]);
		fields[0] = IntPtr.Zero;
		fields[1] = IntPtr.Zero;
	}

	internal static unsafe void VectorPush(NativeVector* vector, string item)
	{
		IntPtr* fields = (IntPtr*)vector;
		IntPtr size = (IntPtr)(((long)fields[1] + 1) * IntPtr.Size);
		fields[0] = (fields[0] == IntPtr.Zero) ? Marshal.AllocHGlobal(size) : Marshal.ReAllocHGlobal(fields[0], size);
		((IntPtr*)fields[0])[(long)fields[1]] = Marshal.StringToHGlobalUni(item);
		fields[1] = (IntPtr)((long)fields[1] + 1);
	}

	internal static unsafe string[] VectorToArray(NativeVector* vector)
	{
		IntPtr* fields = (IntPtr*)vector;
		string[] items = new string[(long)fields[1]];
		for (long i = 0; i < items.Length; i++)
		{
			items[i] = Marshal.PtrToStringUni(((IntPtr*)fields[0])[i]);
		}
		return items;
	}

	/// <summary>
	/// The sync client's fields: the GCHandle of its meSyncM, the service URL, the Authorization
	/// header of the user, the errors (a native vector of strings) and whether the user is logged in.
	/// </summary>
	internal static unsafe MESync* MESyncCreate(string url, IntPtr owner)
	{
		IntPtr* fields = (IntPtr*)@new(56ul);
		fields[0] = owner;
		fields[1] = Marshal.StringToHGlobalUni(url);
		return (MESync*)fields;
	}

	internal static unsafe void MESyncDestroy(MESync* sync)
	{
		IntPtr* fields = (IntPtr*)sync;
		Marshal.FreeHGlobal(fields[1]);
		Marshal.FreeHGlobal(fields[2]);
		tv(MESyncErrors(sync));
		delete(sync, 56ul);
	}

	internal static unsafe NativeVector* MESyncErrors(MESync* sync)
	{
		return (NativeVector*)((IntPtr*)sync + 3);
	}

	internal static unsafe bool MESyncIsLogged(MESync* sync)
	{
		return ((IntPtr*)sync)[6] != IntPtr.Zero;
	}

	/// <summary>
	/// Logs in on the thread pool and reports the result through the meSyncM's
	/// m_funcReportLoginStatus, whether the service accepts, refuses or can't be reached.
	/// </summary>
	internal static unsafe void MESyncLogin(MESync* sync, string user, string password)
	{
		IntPtr* fields = (IntPtr*)sync;
		Marshal.FreeHGlobal(fields[2]);
		fields[2] = Marshal.StringToHGlobalUni("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password)));
		fields[6] = IntPtr.Zero;
		tv(MESyncErrors(sync));
		ThreadPool.QueueUserWorkItem(delegate
		{
			string reason = Send(sync, "GET", "login", null, null);
			fields[6] = (IntPtr)((reason == null) ? 1 : 0);
			IRemoteConnection.FuncReportLoginStatus report = Owner(sync).m_funcReportLoginStatus;
			if (report != null)
			{
				report(reason == null, reason ?? "");
			}
		});
	}

	/// <summary>
	/// Lists the names under path that match pattern into result; false, with the reason in the
	/// errors, when path is not a folder.
	/// </summary>
	internal static unsafe bool MESyncList(MESync* sync, string path, string pattern, bool recursive, bool folders, NativeVector* result)
	{
		tv(MESyncErrors(sync));
		MemoryStream listing = new MemoryStream();
		string query = "list?path=" + Escape(path) + "&pattern=" + Uri.EscapeDataString(pattern) + "&recursive=" + (recursive ? "1" : "0") + "&folders=" + (folders ? "1" : "0");
		if (Send(sync, "GET", query, null, listing) != null)
		{
			return false;
		}
		foreach (string name in Encoding.UTF8.GetString(listing.ToArray()).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
		{
			VectorPush(result, name);
		}
		return true;
	}

	internal static unsafe bool MESyncTransfer(MESync* sync, string remotePath, string localPath, bool download)
	{
		tv(MESyncErrors(sync));
		using (FileStream local = download ? File.Create(localPath) : File.OpenRead(localPath))
		{
			return Send(sync, download ? "GET" : "PUT", "file?path=" + Escape(remotePath), download ? null : local, download ? local : null) == null;
		}
	}

	private static string Escape(string remotePath)
	{
		return Uri.EscapeDataString(remotePath.Replace('\\', '/'));
	}

	private static unsafe meSyncM Owner(MESync* sync)
	{
		return (meSyncM)GCHandle.FromIntPtr(((IntPtr*)sync)[0]).Target;
	}

	/// <summary>
	/// Sends one request with the user's credentials, copying upload into it and its answer into
	/// download; gives null, or the reason of the failure, which it also adds to the errors.
	/// </summary>
	private static unsafe string Send(MESync* sync, string method, string query, Stream upload, Stream download)
	{
		IntPtr* fields = (IntPtr*)sync;
		try
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Marshal.PtrToStringUni(fields[1]).TrimEnd('/') + "/" + query);
			request.Method = method;
			request.Headers[HttpRequestHeader.Authorization] = Marshal.PtrToStringUni(fields[2]);
			if (upload != null)
			{
				request.AllowWriteStreamBuffering = false;
				request.ContentLength = upload.Length;
				using (Stream body = request.GetRequestStream())
				{
					Copy(sync, upload, body);
				}
			}
			using (WebResponse response = request.GetResponse())
			{
				Copy(sync, response.GetResponseStream(), download ?? Stream.Null);
			}
			return null;
		}
		catch (Exception ex)
		{
			WebException webException = ex as WebException;
			string reason = (webException != null && webException.Response != null) ? new StreamReader(webException.Response.GetResponseStream()).ReadToEnd() : ex.Message;
			VectorPush(MESyncErrors(sync), reason);
			return reason;
		}
	}

	/// <summary>
	/// Copies in chunks, and fails when the meSyncM's progress asks for an abort between two chunks.
	/// </summary>
	private static unsafe void Copy(MESync* sync, Stream from, Stream to)
	{
		byte[] buffer = new byte[65536];
		int read;
		while ((read = from.Read(buffer, 0, buffer.Length)) > 0)
		{
			if (Owner(sync).IsAborting())
			{
				throw new OperationCanceledException("The transfer was aborted");
			}
			to.Write(buffer, 0, read);
		}
	}
}
