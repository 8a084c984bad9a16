/*
 * Checks three things: that handlers added to ModuleUninitializer run when their AppDomain
 * unloads, that ModuleLoadExceptionHandlerException prints and round-trips through BinaryFormatter
 * with both its exceptions, and that a NativeVector keeps its own strings after Assign. The unload
 * test runs its handlers in a child domain and collects their calls in the test's domain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using d;
using std;
using Xunit;

public class ModuleSupportTests
{
	/// <summary>
	/// Derives from MarshalByRefObject so the child domain holds a proxy to this instance, and its
	/// handlers' Add calls land in the list that the test reads after the unload.
	/// </summary>
	public class Recorder : MarshalByRefObject
	{
		public List<string> Calls = new List<string>();

		public void Add(string call)
		{
			Calls.Add(call);
		}
	}

	private static void RegisterHandlers()
	{
		// Runs inside the child domain through DoCallBack, so the recorder has to come from that
		// domain's data.
		Recorder recorder = (Recorder)AppDomain.CurrentDomain.GetData("recorder");
		ModuleUninitializer._ModuleUninitializer.AddHandler(delegate { recorder.Add("first"); });
		ModuleUninitializer._ModuleUninitializer.AddHandler(delegate { recorder.Add("second"); });
	}

	[Fact]
	public void HandlersRunLatestFirstWhenTheDomainUnloads()
	{
		AppDomainSetup setup = new AppDomainSetup();
		setup.ApplicationBase = Path.GetDirectoryName(typeof(ModuleSupportTests).Assembly.Location);
		AppDomain domain = AppDomain.CreateDomain("unload", null, setup);
		Recorder recorder = new Recorder();
		domain.SetData("recorder", recorder);
		domain.DoCallBack(RegisterHandlers);
		AppDomain.Unload(domain);
		// The handlers were added as first, then second, and they run in the reverse order.
		Assert.Equal(new string[] { "second", "first" }, recorder.Calls);
	}

	[Fact]
	public void HandlerExceptionPrintsAllSectionsAndSerializesTheNestedException()
	{
		ModuleLoadExceptionHandlerException printed = new ModuleLoadExceptionHandlerException("load failed", null, null);
		Assert.Contains("load failed", printed.ToString());
		Assert.Contains("--- End of nested exception ---", printed.ToString());
		BinaryFormatter formatter = new BinaryFormatter();
		MemoryStream stream = new MemoryStream();
		// After the round trip, the primary exception comes back as InnerException and the nested
		// one as NestedException, and ToString still includes the nested message.
		formatter.Serialize(stream, new ModuleLoadExceptionHandlerException("load failed", new ModuleLoadException("primary"), new InvalidOperationException("nested")));
		stream.Position = 0;
		ModuleLoadExceptionHandlerException copy = (ModuleLoadExceptionHandlerException)formatter.Deserialize(stream);
		Assert.Equal("primary", copy.InnerException.Message);
		Assert.Equal("nested", copy.NestedException.Message);
		Assert.Contains("nested", copy.ToString());
	}

	[Fact]
	public unsafe void AssignCopiesAndDestroyReleases()
	{
		NativeVector source = default(NativeVector);
		NativeVector target = default(NativeVector);
		Module1.VectorPush(&source, "a");
		Module1.VectorPush(&source, "b");
		Module1.VectorPush(&target, "old");
		// Destroying source next and then reading a, b from target shows that target holds its own
		// copies, with old gone.
		NativeVector.Assign(&target, &source);
		NativeVector.Destroy(&source);
		Assert.Equal(new string[] { "a", "b" }, Module1.VectorToArray(&target));
		NativeVector.Destroy(&target);
		// After Destroy, target's count is zero, so VectorToArray gives an empty array.
		Assert.Empty(Module1.VectorToArray(&target));
	}
}
