// Replacement for the host application's VdcCommon library: the connection type that meSyncM
// implements.
using System;
using System.Windows.Forms;
using FSUtilsNS;

namespace VdcCommon
{
	public abstract class IRemoteConnection
	{
		public delegate void FuncReportLoginStatus(bool bSucceeded, string quickStatusInfo);

		public abstract string connectUrl { get; set; }

		public abstract FolderListingBase getRemoteFilesystem();

		public abstract bool asyncSynchronize(Control control, Func<bool> bDoNotDownload);

		public abstract void Dispose();
	}
}
