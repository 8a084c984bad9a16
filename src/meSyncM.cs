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

	/// <summary>
	/// A native sync object is created on construction and again whenever connectUrl is set.
	/// </summary>
	public meSyncM()
	{
		CreateNewM();
	}

	private void Destruct()
	{
		Close();
	}

	/// <summary>
	/// A missing progress callback means no abort can be requested, so this reports false.
	/// </summary>
	private bool IsAborting()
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
		return (MESync*)(void*)meSync;
	}

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			Destruct();
		}
	}

	/// <summary>
	/// Disposing releases through Close; there is no finalizer, so an undisposed instance is only
	/// released if something else closes it.
	/// </summary>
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
			// The URL is stored before CreateNewM runs, so the new native object sees the new
			// value.
			connectionUrl = value;
			CreateNewM();
		}
	}

	public override FolderListingBase getRemoteFilesystem()
	{
		return new meFolder(this);
	}

	/// <summary>
	/// Always reports success without doing anything.
	/// </summary>
	public override bool asyncSynchronize(Control control, Func<bool> bDoNotDownload)
	{
		return true;
	}
}
