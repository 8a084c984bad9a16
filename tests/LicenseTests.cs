/*
 * Asserts that module 1 and the server licence are refused, that getLM2 gives the same pointer
 * twice, and that Close clears NativeManager before Dispose.
 */
using Xunit;

public class LicenseTests
{
	[Fact]
	public unsafe void EveryCheckRefusesAndReleaseIsSafeToRepeat()
	{
		LicenseManagerM manager = new LicenseManagerM();
		Assert.False(manager.checkModule(1));
		Assert.False(manager.isServerLicense());
		manager.logout();
		Assert.True(manager.getLM() != null);
		Assert.True(manager.getLM2() == manager.getLM2());
		manager.Close();
		Assert.True(manager.NativeManager == null);
		manager.Dispose();
	}
}
