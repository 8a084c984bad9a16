/*
 * Extends ModuleLoadException with a second, nested exception, and ToString shows both the primary
 * (inner) and nested exceptions. The nested exception is serialized under the key NestedException,
 * which the serialization constructor reads back, so both places must use the same name.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using System.Security;

namespace d
{
	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

		private Exception nestedException;

		protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			NestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
		}

		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
			: base(message, innerException)
		{
			NestedException = nestedException;
		}

		public Exception NestedException
		{
			get
			{
				return nestedException;
			}
			set
			{
				nestedException = value;
			}
		}

		public override string ToString()
		{
			// A missing inner or nested exception prints as an empty section between its start and
			// end markers; the runtime type fills {0}.
			string inner = (InnerException != null) ? InnerException.ToString() : string.Empty;
			string nested = (NestedException != null) ? NestedException.ToString() : string.Empty;
			return string.Format(formatString, GetType(), Message ?? string.Empty, inner, nested);
		}

		[SecurityCritical]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// Stored with the declared type Exception, which matches the cast in the serialization
			// constructor.
			info.AddValue("NestedException", NestedException, typeof(Exception));
		}
	}
}
