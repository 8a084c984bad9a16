// Replacement for the host application's progress library: the one member that this library reads.
namespace NORTEZA.Progress
{
	public interface IProgressCallback
	{
		bool IsAborting { get; }
	}
}
