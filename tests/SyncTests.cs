/*
 * Each test gets a new temp folder holding docs/a.txt and docs/sub/b.txt, served to bob:pw on a
 * free loopback port. SYNC_SERVICE_URL points at that service, so a meSyncM or meFolder made later
 * in the test connects there. Dispose stops the service and deletes the folder. The tests cover
 * login outcomes, opening and listing a folder, downloading through a local temp file, uploading
 * on SetAttributes, aborting, and moving the client with connectUrl.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FSUtilsNS;
using NORTEZA.Progress;
using Xunit;

public class SyncTests : IDisposable
{
	private string served = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

	private SyncService service;

	/// <summary>
	/// IsAborting is always true, so Copy aborts after reading the first chunk; for the 5-byte
	/// a.txt, that is its only chunk.
	/// </summary>
	private class Progress : IProgressCallback
	{
		public bool IsAborting
		{
			get
			{
				return true;
			}
		}
	}

	public SyncTests()
	{
		Directory.CreateDirectory(Path.Combine(served, "docs", "sub"));
		File.WriteAllText(Path.Combine(served, "docs", "a.txt"), "alpha");
		File.WriteAllText(Path.Combine(served, "docs", "sub", "b.txt"), "beta");
		string url = FreeUrl();
		service = new SyncService(url, served, "bob:pw");
		Environment.SetEnvironmentVariable("SYNC_SERVICE_URL", url);
	}

	public void Dispose()
	{
		service.Dispose();
		Directory.Delete(served, true);
	}

	/// <summary>
	/// Port 0 lets the system pick an unused port, and the listener is stopped so that SyncService
	/// can bind that number.
	/// </summary>
	private static string FreeUrl()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return "http://127.0.0.1:" + port + "/";
	}

	/// <summary>
	/// The report arrives on a thread-pool thread, so this waits up to 10 seconds for it. The login
	/// sets the logged flag before it reports, which is why isLogged must already agree with the
	/// reported result.
	/// </summary>
	private static bool Login(meSyncM sync, string password)
	{
		bool reported = false;
		ManualResetEvent done = new ManualResetEvent(false);
		sync.asyncLogin("bob", password, delegate (bool bSucceeded, string quickStatusInfo)
		{
			reported = bSucceeded;
			done.Set();
		});
		Assert.True(done.WaitOne(10000));
		Assert.Equal(reported, sync.isLogged());
		return reported;
	}

	[Fact]
	public void LoginReportsAcceptedRefusedAndUnreachable()
	{
		using (meSyncM sync = new meSyncM())
		{
			// The service answers 401 with a body, and that body becomes the reason in
			// LastErrorList.
			Assert.False(Login(sync, "wrong"));
			Assert.Contains("wrong password", sync.LastErrorList);
			Assert.True(Login(sync, "pw"));
			// Nothing listens on this new port, so the login fails to connect, and the only check
			// is that some error was recorded.
			sync.connectUrl = FreeUrl();
			Assert.False(Login(sync, "pw"));
			Assert.NotEmpty(sync.LastErrorList);
		}
	}

	[Fact]
	public void OpeningAFolderLogsInAndRequiresTheFolder()
	{
		// The argument has the form user:password/folder, and rootDir is its folder part.
		using (meFolder folder = new meFolder("bob:pw/docs"))
		{
			Assert.Equal("docs", folder.rootDir);
		}
		// The 404 body for the unknown path becomes the exception message.
		Assert.Contains("'missing' does not exist", Assert.Throws<Exception>(() => new meFolder("bob:pw/missing")).Message);
		Assert.Contains("wrong password", Assert.Throws<Exception>(() => new meFolder("bob:bad/docs")).Message);
	}

	[Fact]
	public void ListsFilesCurrentOrRecursiveAndFolders()
	{
		using (meFolder folder = new meFolder("bob:pw/docs"))
		{
			// With "current", only the top level is listed, and an empty option lists the whole
			// tree; names stay relative to docs, so a file in sub is given as sub/b.txt.
			Assert.Equal(new string[] { "a.txt" }, folder.GetFileList("", "*.txt", "current"));
			string[] all = folder.GetFileList("", "*", "");
			Array.Sort(all);
			Assert.Equal(new string[] { "a.txt", "sub/b.txt" }, all);
			Assert.Equal(new string[] { "sub/b.txt" }, folder.GetFileList("sub", "b*", "current"));
			Assert.Equal(new string[] { "sub" }, folder.GetFolderList("", "*", SearchOption.TopDirectoryOnly, ""));
		}
	}

	[Fact]
	public void DownloadGivesTheContentAndDropsTheLocalCopy()
	{
		// The folder is not in a using block so that the test can check after Dispose that the
		// temp folder of downloads is gone.
		meFolder folder = new meFolder("bob:pw/docs");
		string local;
		using (FileStream stream = (FileStream)folder.Open("sub/b.txt", FileMode.Open, FileAccess.Read))
		{
			local = stream.Name;
			Assert.Equal("beta", new StreamReader(stream).ReadToEnd());
		}
		// The downloaded copy is deleted as soon as its stream closes.
		Assert.False(File.Exists(local));
		Assert.Contains("does not exist", Assert.Throws<Exception>(() => folder.Open("none.txt", FileMode.Open, FileAccess.Read)).Message);
		folder.Dispose();
		Assert.False(Directory.Exists(Path.GetDirectoryName(local)));
	}

	[Fact]
	public void WrittenFileIsUploadedBySetAttributes()
	{
		using (meFolder folder = new meFolder("bob:pw/docs"))
		{
			// Writing only fills a local temp file, and SetAttributes uploads it and removes the
			// local copy.
			meTempFileStream stream = (meTempFileStream)folder.Open("new/c.txt", FileMode.Create, FileAccess.Write);
			stream.Write(new byte[] { 67 }, 0, 1);
			stream.Close();
			folder.SetAttributes("new/c.txt", new FileOrFolderAttributes());
			// The service creates the new folder on PUT.
			Assert.Equal("C", File.ReadAllText(Path.Combine(served, "docs", "new", "c.txt")));
			Assert.False(File.Exists(stream.localFile));
			// Once the local copy is gone, a second SetAttributes on the same name throws.
			Assert.Throws<Exception>(() => folder.SetAttributes("new/c.txt", new FileOrFolderAttributes()));
		}
	}

	[Fact]
	public void AbortStopsATransfer()
	{
		using (meFolder folder = new meFolder("bob:pw/docs"))
		{
			folder.progress = new Progress();
			// The abort reason reaches the message of the exception thrown by Open.
			Assert.Contains("aborted", Assert.Throws<Exception>(() => folder.Open("a.txt", FileMode.Open, FileAccess.Read)).Message);
		}
	}

	[Fact]
	public unsafe void ConnectUrlMovesTheClientToAnotherService()
	{
		// The second service serves a subfolder on its own port, so o.txt can only come from it.
		string other = Directory.CreateDirectory(Path.Combine(served, "other")).FullName;
		File.WriteAllText(Path.Combine(other, "o.txt"), "o");
		string url = FreeUrl();
		using (SyncService otherService = new SyncService(url, other, "bob:pw"))
		{
			meSyncM sync = new meSyncM();
			// connectUrl is set before the native client is queried and before login, so every
			// request goes to the second service.
			sync.connectUrl = url;
			Assert.True(sync.GetNativeSync() != null);
			Assert.True(Login(sync, "pw"));
			Assert.Equal(new string[] { "o.txt" }, sync.getRemoteFilesystem().GetFileList("", "*", "current"));
			Assert.True(sync.asyncSynchronize(null, null));
			sync.Dispose();
			// Dispose clears the native client, and the Close after it must not throw.
			Assert.True(sync.GetNativeSync() == null);
			sync.Close();
		}
	}
}
