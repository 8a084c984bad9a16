// Replacement for the host application's FSUtilsNS library: the folder listing type that meFolder
// implements, and the local disk operations that it calls.
using System;
using System.IO;

namespace FSUtilsNS
{
	public enum EFilterFolders
	{
		Files,
		Folders
	}

	public class FileOrFolderAttributes
	{
		public FileAttributes Attributes = FileAttributes.Normal;
	}

	public abstract class FolderListingBase
	{
		public abstract string Id { get; }

		public abstract string FolderName { get; }

		public abstract string[] GetFileList(string path, string pattern, string listOpt);

		public abstract string[] GetFolderList(string path, string pattern, SearchOption searchOption, string listOpt);

		public abstract Stream Open(string file, FileMode mode, FileAccess access);

		public abstract void Close(bool bSave);

		public abstract bool IsFolderEmpty(string path);

		public abstract void SetAttributes(string file, FileOrFolderAttributes attr);

		public abstract void DeleteFolder(string folder);

		public abstract void Save();

		public abstract void Dispose();

		/// <summary>
		/// Gives a null tempDir a new, unique folder path under the system's temp folder, its name
		/// starting with prefix; a set tempDir is left alone.
		/// </summary>
		public static void GetTempFolder(ref string tempDir, string prefix)
		{
			if (tempDir == null)
			{
				tempDir = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
			}
		}
	}

	public class LocalFolder
	{
		public static readonly LocalFolder Instance = new LocalFolder();

		public void DeleteFolder(string folder, bool recursive)
		{
			Directory.Delete(folder, recursive);
		}

		public void SetAttributes(string file, FileOrFolderAttributes attr)
		{
			File.SetAttributes(file, attr.Attributes);
		}
	}
}
