/*
 * Owns a native MESync object created for connectionUrl and lends it out through GetNativeSync.
 * CreateNewM gives MESyncCreate the IntPtr of a GCHandle to this. Close destroys the native object
 * and then frees the handle, and setting connectUrl rebuilds the native object.
 */
using System;
using System.Runtime.InteropServices;
using std;
using NORTEZA.Progress;
using VdcCommon;
using FSUtilsNS;
using System.Windows.Forms;

public partial class meSyncM : IRemoteConnection, IDisposable
{
	public IRemoteConnection.FuncReportLoginStatus m_funcReportLoginStatus;

	public IProgressCallback progress;

	public string connectionUrl = "https://www.sync-service.example";

	private GCHandle h_meSyncM;

	private IntPtr meSync;

	public meSyncM()
	{
		// SYNC_SERVICE_URL, when set, overrides the default URL.
		connectionUrl = Environment.GetEnvironmentVariable("SYNC_SERVICE_URL") ?? connectionUrl;
		CreateNewM();
	}

	private void Destruct()
	{
		Close();
	}

	/// <summary>
	/// Releases the native object it had and makes one for connectionUrl, which calls back through
	/// h_meSyncM.
	/// </summary>
	private unsafe void CreateNewM()
	{
		// Any earlier native object and handle are released first, so calling this again does not
		// leak them.
		Close();
		// A normal GCHandle keeps this object reachable until Close frees it.
		h_meSyncM = GCHandle.Alloc(this);
		meSync = (IntPtr)Module1.MESyncCreate(connectionUrl, GCHandle.ToIntPtr(h_meSyncM));
	}

	public unsafe void Close()
	{
		if (meSync != IntPtr.Zero)
		{
			// The native object is destroyed before the handle it was created with is freed.
			Module1.MESyncDestroy(GetNativeSync());
			meSync = IntPtr.Zero;
		}
		if (h_meSyncM.IsAllocated)
		{
			h_meSyncM.Free();
		}
	}

	/// <summary>
	/// funcReportLoginStatus is called when the login ends, whether it succeeded or not.
	/// </summary>
	public unsafe void asyncLogin(string user, string password, IRemoteConnection.FuncReportLoginStatus funcReportLoginStatus)
	{
		// Stored before the login starts, so the callback is in place when the login ends.
		m_funcReportLoginStatus = funcReportLoginStatus;
		Module1.MESyncLogin(GetNativeSync(), user, password);
	}

	public unsafe bool isLogged()
	{
		return Module1.MESyncIsLogged(GetNativeSync());
	}

	public unsafe string LastErrorList
	{
		get
		{
			NativeVector errors = default(NativeVector);
			// Copies the native error list into a local vector, joins it with newlines (an empty
			// string when there are no errors) and destroys the copy.
			NativeVector.Assign(&errors, Module1.MESyncErrors(GetNativeSync()));
			try
			{
				return string.Join("\n", Module1.VectorToArray(&errors));
			}
			finally
			{
				NativeVector.Destroy(&errors);
			}
		}
	}

	internal bool IsAborting()
	{
		IProgressCallback iProgressCallback = progress;
		if (iProgressCallback == null)
		{
			return false;
		}
		return iProgressCallback.IsAborting;
	}

	public unsafe MESync* GetNativeSync()
	{
		return (MESync*)meSync;
	}

	protected virtual void Dispose(bool disposing)
	{
		// Only explicit disposal releases anything; this class has no finalizer.
		if (disposing)
		{
			Destruct();
		}
	}

	public sealed override void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	public override string connectUrl
	{
		get
		{
			return connectionUrl;
		}
		set
		{
			connectionUrl = value;
			CreateNewM();
		}
	}

	public override FolderListingBase getRemoteFilesystem()
	{
		return new meFolder(this);
	}

	public override bool asyncSynchronize(Control control, Func<bool> bDoNotDownload)
	{
		return true;
	}
}
