/*
 * Serializable exception for a C++ module that fails to load, with the usual message,
 * inner-exception and serialization constructors.
 */
using System;
using System.Runtime.Serialization;
using System.Security;

namespace d
{
	[Serializable]
	internal class ModuleLoadException : Exception
	{
		public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

		/// <summary>
		/// Deserialization calls this constructor through reflection.
		/// </summary>
		protected ModuleLoadException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public ModuleLoadException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		public ModuleLoadException(string message)
			: base(message)
		{
		}
	}
}
