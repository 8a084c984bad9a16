/*
 * Collects writes in memory and writes all of them to localFile when closed.
 */
using System.IO;
using FSUtilsNS;

public class meTempFileStream : MemoryStream
{
	public string localFile;

	public meTempFileStream(string _localFile)
	{
		localFile = _localFile;
	}

	public override void Close()
	{
		File.WriteAllBytes(localFile, ToArray());
	}
}
