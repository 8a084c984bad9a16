// The host's part: asks the licence manager, then opens a remote folder of the sync service
// (SYNC_SERVICE_URL), lists it, reads a file back and uploads a local file.
// Usage: mono Example.exe user:password/folder [local file to upload]
using System;
using System.IO;
using FSUtilsNS;

public static class Program
{
	public static int Main(string[] args)
	{
		using (LicenseManagerM licence = new LicenseManagerM())
		{
			Console.WriteLine("Module 1 licensed: " + licence.checkModule(1));
			Console.WriteLine("Server licence: " + licence.isServerLicense());
		}
		try
		{
			using (meFolder folder = new meFolder(args[0]))
			{
				string[] files = folder.GetFileList("", "*", "");
				Console.WriteLine("Files: " + string.Join(", ", files));
				Console.WriteLine("Folders: " + string.Join(", ", folder.GetFolderList("", "*", SearchOption.AllDirectories, "")));
				if (files.Length > 0)
				{
					using (Stream stream = folder.Open(files[0], FileMode.Open, FileAccess.Read))
					{
						Console.WriteLine(files[0] + ": " + stream.Length + " bytes");
					}
				}
				if (args.Length > 1)
				{
					string name = Path.GetFileName(args[1]);
					Stream upload = folder.Open(name, FileMode.Create, FileAccess.Write);
					byte[] content = File.ReadAllBytes(args[1]);
					upload.Write(content, 0, content.Length);
					upload.Close();
					folder.SetAttributes(name, new FileOrFolderAttributes());
					Console.WriteLine("Files: " + string.Join(", ", folder.GetFileList("", "*", "")));
				}
			}
			return 0;
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex.Message);
			return 1;
		}
	}
}
