/*
 * Presents a remote sync account as a folder listing on top of meSyncM. The string constructor
 * logs in and waits for the login callback, and listings come from MESyncList rooted at rootDir.
 * Open downloads a file to a temp folder or buffers new content in memory, and SetAttributes
 * uploads the local copy and then deletes it. tempDir is static and shared by every instance, and
 * Instance is set by the first constructor that runs while it is null.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using NORTEZA.Progress;
using VdcCommon;
using FSUtilsNS;
using std;

public partial class meFolder : FolderListingBase, IDisposable
{
	private meSyncM sync;

	private ManualResetEvent loginReported;

	/// <summary>
	/// Only the file name is kept, so remote a\x.txt and b\x.txt map to the same local file in
	/// tempDir.
	/// </summary>
	private string GetFileLocalPath(string file, bool bCreateIfDoesNotExists)
	{
		FolderListingBase.GetTempFolder(ref tempDir, null);
		if (bCreateIfDoesNotExists && !Directory.Exists(tempDir))
		{
			Directory.CreateDirectory(tempDir);
		}
		return Path.Combine(tempDir, Path.GetFileName(file));
	}

	private void EnsureLoggedIn()
	{
		if (!sync.isLogged())
		{
			throw new Exception("User is not logged in, cannot get file/folder listing");
		}
	}

	private void sync_ReportLoginStatus(bool bSucceeded, string quickStatusInfo)
	{
		// Ignores the outcome; the constructor checks isLogged once this wakes it.
		loginReported.Set();
	}

	public IProgressCallback progress
	{
		set
		{
			sync.progress = value;
		}
	}

	public string rootDir = "";

	public meFolder(meSyncM parent)
	{
		if (Instance == null)
		{
			Instance = this;
		}
		sync = parent;
	}

	public meFolder(string init)
	{
		if (Instance == null)
		{
			Instance = this;
		}
		// Parses user:password/folder. For example, bob:pw/docs/sub gives userEnd 3, passwordEnd
		// 6, user bob, password pw and folder docs/sub. Without a colon before the first slash,
		// the login is Anonymous with an empty password.
		int userEnd = init.IndexOf(":");
		int passwordEnd = init.IndexOf("/");
		string user = "Anonymous";
		string password = "";
		if (userEnd != -1 && passwordEnd != -1 && passwordEnd > userEnd)
		{
			user = init.Substring(0, userEnd);
			password = init.Substring(userEnd + 1, passwordEnd - userEnd - 1);
		}
		sync = new meSyncM();
		loginReported = new ManualResetEvent(false);
		sync.asyncLogin(user, password, sync_ReportLoginStatus);
		// Blocks with no timeout until the login callback sets loginReported.
		WaitHandle.WaitAll(new WaitHandle[] { loginReported });
		if (!sync.isLogged())
		{
			// Errors are read before Dispose, which destroys the native object they come from.
			string loginErrors = sync.LastErrorList;
			sync.Dispose();
			throw new Exception(loginErrors);
		}
		// With no slash, passwordEnd is -1 and the whole string becomes the folder; an empty
		// folder skips the existence check and leaves rootDir empty.
		string folder = init.Substring(passwordEnd + 1);
		if (folder != "" && !FolderExists(folder))
		{
			string folderErrors = sync.LastErrorList;
			sync.Dispose();
			throw new Exception(folderErrors);
		}
		rootDir = folder.Replace("/", "\\");
	}

	private void Destruct()
	{
		CleanupTempFolder();
	}

	private void CleanupTempFolder()
	{
		// tempDir is static, so this removes the folder every instance uses; on failure tempDir
		// stays set and the error goes only to debug output.
		if (tempDir != null && Directory.Exists(tempDir))
		{
			try
			{
				LocalFolder.Instance.DeleteFolder(tempDir, true);
				tempDir = null;
			}
			catch (Exception ex)
			{
				Debug.WriteLine(ex.Message);
			}
		}
	}

	public override string Id
	{
		get
		{
			return null;
		}
	}

	public override string FolderName
	{
		get
		{
			return null;
		}
	}

	public override string[] GetFileList(string path, string pattern, string listOpt)
	{
		SearchOption searchOption = SearchOption.AllDirectories;
		// A listOpt containing current limits the listing to the top folder; any other value lists
		// recursively.
		if (listOpt.IndexOf("current") != -1)
		{
			searchOption = SearchOption.TopDirectoryOnly;
		}
		return GetFileOrFolderList(path, pattern, searchOption, listOpt, EFilterFolders.Files);
	}

	public override string[] GetFolderList(string path, string pattern, SearchOption searchOption, string listOpt)
	{
		return GetFileOrFolderList(path, pattern, searchOption, listOpt, EFilterFolders.Folders);
	}

	public override Stream Open(string _file, FileMode mode, FileAccess access)
	{
		EnsureLoggedIn();
		string remotePath = Path.Combine(rootDir, _file);
		string localPath = GetFileLocalPath(remotePath, true);
		// Reading downloads a fresh copy that is deleted when the stream closes. Other modes
		// buffer writes that meTempFileStream saves to localPath on close, without uploading.
		if (mode == FileMode.Open)
		{
			downloadUploadFile(remotePath, localPath, true);
			return new FileStream(localPath, FileMode.Open, access, FileShare.Read, 4096, FileOptions.DeleteOnClose);
		}
		return new meTempFileStream(localPath);
	}

	private unsafe bool FolderExists(string folder)
	{
		NativeVector listing = default(NativeVector);
		// The listing is thrown away; only MESyncList's success flag is returned.
		bool exists = Module1.MESyncList(sync.GetNativeSync(), folder, "*", false, true, &listing);
		NativeVector.Destroy(&listing);
		return exists;
	}

	/// <summary>
	/// Lists under rootDir plus path; the names come back relative to rootDir, so that Open takes
	/// them.
	/// </summary>
	private unsafe string[] GetFileOrFolderList(string path, string pattern, SearchOption searchOption, string listOpt, EFilterFolders filter)
	{
		EnsureLoggedIn();
		NativeVector listing = default(NativeVector);
		try
		{
			// Recursion follows searchOption and the folders flag follows filter; the finally
			// destroys the native listing even when this throws.
			if (!Module1.MESyncList(sync.GetNativeSync(), Path.Combine(rootDir, path), pattern, searchOption == SearchOption.AllDirectories, filter == EFilterFolders.Folders, &listing))
			{
				throw new Exception(sync.LastErrorList);
			}
			return Array.ConvertAll(Module1.VectorToArray(&listing), name => Path.Combine(path, name));
		}
		finally
		{
			NativeVector.Destroy(&listing);
		}
	}

	private unsafe void downloadUploadFile(string remotePath, string localPath, bool download)
	{
		if (!Module1.MESyncTransfer(sync.GetNativeSync(), remotePath, localPath, download))
		{
			throw new Exception(sync.LastErrorList);
		}
	}

	public override void Close(bool bSave)
	{
	}

	public override bool IsFolderEmpty(string path)
	{
		return true;
	}

	public override void SetAttributes(string _file, FileOrFolderAttributes attr)
	{
		string remotePath = Path.Combine(rootDir, _file);
		string localPath = GetFileLocalPath(remotePath, false);
		// Needs the local copy left by an earlier Open, and checks for it before checking login.
		if (!File.Exists(localPath))
		{
			throw new Exception("Local file copy of '" + remotePath + "' does not exists (" + localPath + ")");
		}
		LocalFolder.Instance.SetAttributes(localPath, attr);
		EnsureLoggedIn();
		try
		{
			downloadUploadFile(remotePath, localPath, false);
		}
		finally
		{
			// The local copy is deleted whatever the upload's outcome, and a failed delete is
			// ignored.
			try
			{
				File.Delete(localPath);
			}
			catch (Exception)
			{
			}
		}
	}

	public override void DeleteFolder(string folder)
	{
	}

	public override void Save()
	{
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose(bool disposing)
	{
		// Both paths end in CleanupTempFolder; sync is not disposed here.
		if (disposing)
		{
			Destruct();
		}
		else
		{
			CleanupTempFolder();
		}
	}

	public sealed override void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	~meFolder()
	{
		Dispose(disposing: false);
	}

	private static string tempDir = null;

	public static meFolder Instance = null;
}
