/*
 * Wraps a native web-services library in managed classes. CWebServicesManager forwards calls to
 * Module1 functions; most of its methods pass kf()'s result as the first argument.
 * CWebServicesConfiguration only stores strings and a CServer, and SetConfiguration later passes
 * three of those values across. Strings going in are copied to unmanaged UTF-16 by a
 * marshal_context, whose UnicodeStringMarshaller entries keep each copy alive until the context is
 * disposed at the end of a using block. Most strings coming out take two calls: the first, with a
 * null buffer, gives a length, and the second fills a buffer of length + 1 characters, which is
 * copied into a managed String and then handed to kb. The CrtImplementationDetails types report
 * module-load failures and run registered handlers on unload or exit, and the remaining structs
 * are opaque fixed-size blocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;
using System.Reflection.Emit;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using System.Runtime.ExceptionServices;
using System.Resources;
using System.Threading;
using msclr.interop;

namespace Autodesk.WebServices
{
	/// <summary>
	/// One name/value pair for SignRequest, which reads the pairs in array order; a null mName or
	/// mValue reaches kx as a null pointer, because StringToHGlobalUni turns null into IntPtr.Zero.
	/// </summary>
	public class CRequestParam
	{
		public string mName;

		public string mValue;

		public CRequestParam()
		{
		}
	}

	/// <summary>
	/// Stores the values a caller sets before CWebServicesManager.SetConfiguration. The setters
	/// accept anything, null included, without checks, and SetConfiguration reads only the server,
	/// the consumer key and the consumer secret.
	/// </summary>
	public class CWebServicesConfiguration : IDisposable
	{
		private string m_key;

		private string m_secret;

		private string m_serialNumber;

		private string m_productLineCode;

		private string m_cipUserId;

		private string m_release;

		private string m_master;

		private string m_build;

		private string m_featureName;

		private string m_featureVersion;

		private CServer m_server;

		/// <summary>
		/// Every string starts as "" rather than null, so a getter called before its setter never
		/// returns null, and the server starts at ProductionServer.
		/// </summary>
		public CWebServicesConfiguration()
		{
			this.m_key = "";
			this.m_secret = "";
			this.m_serialNumber = "";
			this.m_productLineCode = "";
			this.m_cipUserId = "";
			this.m_release = "";
			this.m_master = "";
			this.m_build = "";
			this.m_featureName = "";
			this.m_featureVersion = "";
			this.m_server = CServer.ProductionServer;
		}

		private void ReleaseManaged()
		{
		}

		private void ReleaseUnmanaged()
		{
		}

		public void SetConsumerKey(string key)
		{
			this.m_key = key;
		}

		public string GetConsumerKey()
		{
			return this.m_key;
		}

		public void SetConsumerSecret(string secret)
		{
			this.m_secret = secret;
		}

		public string GetConsumerSecret()
		{
			return this.m_secret;
		}

		public void SetSerialNumber(string serialNumber)
		{
			this.m_serialNumber = serialNumber;
		}

		public string GetSerialNumber()
		{
			return this.m_serialNumber;
		}

		public void SetProductLineCode(string productLineCode)
		{
			this.m_productLineCode = productLineCode;
		}

		public string GetProductLineCode()
		{
			return this.m_productLineCode;
		}

		public void SetCIPUserId(string cipUserId)
		{
			this.m_cipUserId = cipUserId;
		}

		public string GetCIPUserId()
		{
			return this.m_cipUserId;
		}

		public void SetUPIRelease(string release)
		{
			this.m_release = release;
		}

		public string GetUPIRelease()
		{
			return this.m_release;
		}

		public void SetUPIMaster(string master)
		{
			this.m_master = master;
		}

		public string GetUPIMaster()
		{
			return this.m_master;
		}

		public void SetUPIBuild(string build)
		{
			this.m_build = build;
		}

		public string GetUPIBuild()
		{
			return this.m_build;
		}

		public void SetFeatureName(string featureName)
		{
			this.m_featureName = featureName;
		}

		public string GetFeatureName()
		{
			return this.m_featureName;
		}

		public void SetFeatureVersion(string featureVersion)
		{
			this.m_featureVersion = featureVersion;
		}

		public string GetFeatureVersion()
		{
			return this.m_featureVersion;
		}

		public void SetServer(CServer server)
		{
			this.m_server = server;
		}

		public CServer GetServer()
		{
			return this.m_server;
		}

		/// <summary>
		/// Empty because the class owns nothing to release, so Dispose() below in effect only
		/// suppresses finalization.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([In][MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Has no fields, so every instance makes the same Module1 calls with no per-instance state,
	/// and disposing an instance makes no native call.
	/// </summary>
	public class CWebServicesManager : IDisposable
	{
		public CWebServicesManager()
		{
		}

		private void ReleaseManaged()
		{
		}

		private void ReleaseUnmanaged()
		{
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool Initialize()
		{
			// When kd() is true, the method returns true without calling kc; otherwise the result
			// is kc()'s.
			if (Module1.kd())
			{
				return true;
			}
			return Module1.kc();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsInitialized()
		{
			return Module1.kd();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool Uninitialize()
		{
			// The mirror of Initialize: when kd() is false, it returns true without calling ke;
			// otherwise the result is ke()'s.
			if (!Module1.kd())
			{
				return true;
			}
			return Module1.ke();
		}

		/// <summary>
		/// The server, consumer key and consumer secret of the configuration are kept for that
		/// server; each call replaces what an earlier call gave for the same server.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool SetConfiguration(CWebServicesConfiguration config)
		{
			using (marshal_context context = new marshal_context())
			{
				// The pointers from marshal_as stay valid only until the using block ends, so kg
				// must run inside it. The enum cast keeps the number, so StagingServer goes across
				// as 1.
				return Module1.kg(Module1.kf(), (WebServices.Server)config.GetServer(), context.marshal_as(config.GetConsumerKey()), context.marshal_as(config.GetConsumerSecret()));
			}
		}

		public unsafe int GetLoginStateFile(ref string file)
		{
			char* value;
			void* byteCount;
			// The first call, with a null buffer and size 0, only yields the length; the +1 below
			// makes room for the zero char at which new String(char*) stops reading.
			int length = Module1.ki(Module1.kf(), null, 0);
			int bufferLength = length + 1;
			UInt64 charCount = (UInt64)bufferLength;
			// For example, a length of 5 gives bufferLength 6 and a request for 12 bytes. A length
			// of -2 makes bufferLength -1, which as UInt64 is 2^64-1, above Int64.MaxValue, so the
			// request becomes -1 with all bits set.
			if (charCount <= Int64.MaxValue)
			{
				byteCount = (void*)(charCount * 2);
			}
			else
			{
				byteCount = (void*)-1L;
			}
			// ls receives the byte count, and its pointer is cast to char*; a null pointer becomes
			// a null string in the branch below.
			value = (char*)Module1.ls((UInt64)byteCount);
			// The size here is in characters (bufferLength), while the request above was in bytes.
			// The two units must not be swapped.
			Module1.ki(Module1.kf(), value, bufferLength);
			if (value == null)
			{
				file = null;
			}
			else
			{
				file = new String(value);
			}
			// The copy into file is made before value goes to kb, so the managed string never
			// points into that buffer.
			Module1.kb(value);
			// The result is the length from the first call, not the length of the copied string.
			return length;
		}

		public unsafe int GetLoginUserName(ref string name)
		{
			char* value;
			void* byteCount;
			// Same two-call pattern as GetLoginStateFile, with kj used for both the length query
			// and the fill.
			int length = Module1.kj(Module1.kf(), null, 0);
			int bufferLength = length + 1;
			UInt64 charCount = (UInt64)bufferLength;
			if (charCount <= Int64.MaxValue)
			{
				byteCount = (void*)(charCount * 2);
			}
			else
			{
				byteCount = (void*)-1L;
			}
			value = (char*)Module1.ls((UInt64)byteCount);
			Module1.kj(Module1.kf(), value, bufferLength);
			if (value == null)
			{
				name = null;
			}
			else
			{
				name = new String(value);
			}
			Module1.kb(value);
			return length;
		}

		public unsafe int GetUserId(ref string id)
		{
			char* value;
			void* byteCount;
			// Same two-call pattern, with kk.
			int length = Module1.kk(Module1.kf(), null, 0);
			int bufferLength = length + 1;
			UInt64 charCount = (UInt64)bufferLength;
			if (charCount <= Int64.MaxValue)
			{
				byteCount = (void*)(charCount * 2);
			}
			else
			{
				byteCount = (void*)-1L;
			}
			value = (char*)Module1.ls((UInt64)byteCount);
			Module1.kk(Module1.kf(), value, bufferLength);
			if (value == null)
			{
				id = null;
			}
			else
			{
				id = new String(value);
			}
			Module1.kb(value);
			return length;
		}

		public unsafe int GetUserEmail(ref string email)
		{
			char* value;
			void* byteCount;
			// Same two-call pattern, with kl.
			int length = Module1.kl(Module1.kf(), null, 0);
			int bufferLength = length + 1;
			UInt64 charCount = (UInt64)bufferLength;
			if (charCount <= Int64.MaxValue)
			{
				byteCount = (void*)(charCount * 2);
			}
			else
			{
				byteCount = (void*)-1L;
			}
			value = (char*)Module1.ls((UInt64)byteCount);
			Module1.kl(Module1.kf(), value, bufferLength);
			if (value == null)
			{
				email = null;
			}
			else
			{
				email = new String(value);
			}
			Module1.kb(value);
			return length;
		}

		public unsafe int GetUserFirstName(ref string fname)
		{
			char* value;
			void* byteCount;
			// Same two-call pattern, with km.
			int length = Module1.km(Module1.kf(), null, 0);
			int bufferLength = length + 1;
			UInt64 charCount = (UInt64)bufferLength;
			if (charCount <= Int64.MaxValue)
			{
				byteCount = (void*)(charCount * 2);
			}
			else
			{
				byteCount = (void*)-1L;
			}
			value = (char*)Module1.ls((UInt64)byteCount);
			Module1.km(Module1.kf(), value, bufferLength);
			if (value == null)
			{
				fname = null;
			}
			else
			{
				fname = new String(value);
			}
			Module1.kb(value);
			return length;
		}

		public unsafe int GetUserLastName(ref string lname)
		{
			char* value;
			void* byteCount;
			// Same two-call pattern, with kn.
			int length = Module1.kn(Module1.kf(), null, 0);
			int bufferLength = length + 1;
			UInt64 charCount = (UInt64)bufferLength;
			if (charCount <= Int64.MaxValue)
			{
				byteCount = (void*)(charCount * 2);
			}
			else
			{
				byteCount = (void*)-1L;
			}
			value = (char*)Module1.ls((UInt64)byteCount);
			Module1.kn(Module1.kf(), value, bufferLength);
			if (value == null)
			{
				lname = null;
			}
			else
			{
				lname = new String(value);
			}
			Module1.kb(value);
			return length;
		}

		/// <summary>
		/// The native side hands back the XML in its own memory, or null when nobody is signed in;
		/// then userInfoXml is left as it was and the result is false.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool GetUserInfo(ref string userInfoXml)
		{
			// There is no length query here: ko returns the text pointer itself, and only a
			// non-null pointer is copied and then passed to kb.
			char* value = Module1.ko(Module1.kf());
			if (value == null)
			{
				return false;
			}
			// new String copies the text before kb receives the pointer, so these two lines must
			// stay in this order.
			userInfoXml = new String(value);
			Module1.kb(value);
			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsLoggedIn()
		{
			return Module1.kq(Module1.kf());
		}

		public unsafe uint GetTokenExpiryDate()
		{
			// The uint from kr is returned as is; no conversion or unit change happens here.
			return Module1.kr(Module1.kf());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsTokenExpired()
		{
			return Module1.ks(Module1.kf());
		}

		public unsafe int GetAccessToken(ref string token)
		{
			char* value;
			void* byteCount;
			int length = Module1.kp(Module1.kf(), null, 0);
			// Unlike the other getters, a zero length skips the allocation and the second call,
			// and token becomes String.Empty rather than null.
			if (length != 0)
			{
				int bufferLength = length + 1;
				UInt64 charCount = (UInt64)bufferLength;
				if (charCount <= Int64.MaxValue)
				{
					byteCount = (void*)(charCount * 2);
				}
				else
				{
					byteCount = (void*)-1L;
				}
				value = (char*)Module1.ls((UInt64)byteCount);
				Module1.kp(Module1.kf(), value, bufferLength);
				if (value == null)
				{
					token = null;
				}
				else
				{
					token = new String(value);
				}
				Module1.kb(value);
			}
			else
			{
				token = String.Empty;
			}
			return length;
		}

		public unsafe uint GetLoginExpiryDate()
		{
			return Module1.kt(Module1.kf());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsLoginExpired()
		{
			return Module1.ku(Module1.kf());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsLoginValid()
		{
			return Module1.kv(Module1.kf());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool RefreshToken([In][MarshalAs(UnmanagedType.U1)] bool waitToFinish)
		{
			return Module1.kw(Module1.kf(), waitToFinish);
		}

		/// <summary>
		/// The parameters go to kx as two arrays of names and values in the order given; a null
		/// paramset is an empty one. The CHttpMethod and CParsingMode values are passed by number.
		/// The signed text comes back in native memory and is freed once copied.
		/// </summary>
		public unsafe string SignRequest(string url, CRequestParam[] paramset, CHttpMethod method, CParsingMode mode, string consumerKey, string consumerSecret)
		{
			// Every pointer marshalled in this block, including those stored in names and values,
			// stays valid until the using block ends, and kx is called inside it.
			using (marshal_context context = new marshal_context())
			{
				// A null paramset counts as zero entries; stackalloc with count 0 is valid, so the
				// empty case needs no separate branch.
				int count = (paramset == null ? 0 : paramset.Length);
				char** names = stackalloc char*[count];
				char** values = stackalloc char*[count];
				for (int i = 0; i < count; i++)
				{
					// A null element in paramset throws NullReferenceException here, before kx
					// runs.
					names[i] = context.marshal_as(paramset[i].mName);
					values[i] = context.marshal_as(paramset[i].mValue);
				}
				// method and mode cross as ints, so CHttpMethod.Post goes as 1 and
				// CParsingMode.ParseForHeaderArguments as 2.
				char* value = Module1.kx(Module1.kf(), context.marshal_as(url), names, values, count, (int)method, (int)mode, context.marshal_as(consumerKey), context.marshal_as(consumerSecret));
				String signedRequest = (value == null ? null : new String(value));
				Module1.kb(value);
				return signedRequest;
			}
		}

		public unsafe string SignUrlForBrowser(string url, [In][MarshalAs(UnmanagedType.U1)] bool isEncoded)
		{
			using (marshal_context context = new marshal_context())
			{
				// isEncoded is passed through unchanged; the result is copied into a managed
				// string before it goes to kb.
				char* value = Module1.ky(Module1.kf(), context.marshal_as(url), isEncoded);
				String signedUrl = (value == null ? null : new String(value));
				Module1.kb(value);
				return signedUrl;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool SetServer(CServer server)
		{
			// Calls kz at once with the cast server, whereas CWebServicesConfiguration.SetServer
			// only stores the value until SetConfiguration passes it on.
			return Module1.kz(Module1.kf(), (WebServices.Server)server);
		}

		public unsafe int GetUrl(WebServicesUrlCode urlCode, ref string url)
		{
			char* value;
			// Same two-call pattern, with urlCode passed in both calls; length + 1 is computed
			// twice, with the same value both times.
			int length = Module1.la(Module1.kf(), urlCode, null, 0);
			UInt64 charCount = (UInt64)(length + 1);
			void* byteCount;
			if (charCount <= Int64.MaxValue)
			{
				byteCount = (void*)(charCount * 2);
			}
			else
			{
				byteCount = (void*)-1L;
			}
			value = (char*)Module1.ls((UInt64)byteCount);
			Module1.la(Module1.kf(), urlCode, value, length + 1);
			if (value == null)
			{
				url = null;
			}
			else
			{
				url = new String(value);
			}
			Module1.kb(value);
			return length;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool InitiateLogin(ref string pszUrl)
		{
			// 2048 bytes hold 1024 UTF-16 characters, which is the size given to lb; the buffer
			// size is fixed here instead of coming from a length query.
			char* value = (char*)Module1.ls(2048);
			bool initiated = Module1.lb(Module1.kf(), value, 1024);
			if (value == null)
			{
				pszUrl = null;
			}
			else
			{
				pszUrl = new String(value);
			}
			Module1.kb(value);
			// The bool from lb is returned, and pszUrl is copied from the buffer whichever value
			// that bool has.
			return initiated;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool CompleteLogin()
		{
			return Module1.lc(Module1.kf());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool RestoreLogin()
		{
			return Module1.ld(Module1.kf());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool Logout()
		{
			return Module1.le(Module1.kf());
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([In][MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}

namespace msclr.interop
{
	/// <summary>
	/// Shared base for the marshaller helpers. Its static constructor sets _Needs_Context to true,
	/// and nothing in this class reads the field.
	/// </summary>
	internal class context_node_base
	{
		public static bool _Needs_Context;

		static context_node_base()
		{
			context_node_base._Needs_Context = true;
		}

		public context_node_base()
		{
		}
	}

	/// <summary>
	/// Owns every unmanaged string it hands out. Each marshal_as call appends a holder to
	/// _clean_up_list, and Dispose(true) disposes the holders in the order they were added, so a
	/// returned pointer must not be used after the context is disposed.
	/// </summary>
	internal class marshal_context : IDisposable
	{
		internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

		public marshal_context()
		{
		}

		/// <summary>
		/// The string as unmanaged UTF-16 text, valid until this context is disposed; null gives a
		/// null pointer.
		/// </summary>
		internal unsafe char* marshal_as(String _from_object)
		{
			char* _to_object;
			// The constructor writes the new pointer through &_to_object, so the local holds it
			// once the holder exists. The holder is listed before the pointer is returned, so it
			// is freed together with the context.
			this._clean_up_list.AddLast(new UnicodeStringMarshaller(&_to_object, _from_object));
			return _to_object;
		}

		private void CleanUp()
		{
			LinkedList<object>.Enumerator enumerator = this._clean_up_list.GetEnumerator();
			if (enumerator.MoveNext())
			{
				do
				{
					// Entries that are not IDisposable are skipped, although marshal_as adds only
					// UnicodeStringMarshaller objects.
					IDisposable current = enumerator.Current as IDisposable;
					if (current != null)
					{
						current.Dispose();
					}
				}
				while (enumerator.MoveNext());
			}
		}

		protected virtual void Dispose([In][MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Only the disposing path frees the strings; with false, nothing is released.
			if (disposing)
			{
				this.CleanUp();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}

namespace msclr.interop
{
	internal class NativeBufferHolder : context_node_base, IDisposable
	{
		private unsafe sbyte* _ptr;

		private unsafe void ReleaseManaged()
		{
			Module1.kb(this._ptr);
		}

		private unsafe void ReleaseUnmanaged()
		{
			Module1.kb(this._ptr);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose([In][MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Both values of disposing end with _ptr passed to kb, one through ReleaseUnmanaged
			// and one directly.
			if (!disposing)
			{
				this.ReleaseUnmanaged();
				return;
			}
			else
			{
				Module1.kb(this._ptr);
				return;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Holds one unmanaged copy of a string, made by Marshal.StringToHGlobalUni with a terminating
	/// zero char; a null string gives IntPtr.Zero, and therefore a null pointer for the caller.
	/// </summary>
	internal class UnicodeStringMarshaller : context_node_base, IDisposable
	{
		private IntPtr _ip;

		public unsafe UnicodeStringMarshaller(char** _to_object, String _from_object)
		{
			// The pointer is written out through _to_object before the constructor returns, which
			// is how marshal_as gets its result.
			this._ip = Marshal.StringToHGlobalUni(_from_object);
			*_to_object = (char*)this._ip.ToPointer();
		}

		private void ReleaseManaged()
		{
			this.ReleaseUnmanaged();
		}

		private void ReleaseUnmanaged()
		{
			// The zero check covers the null-string case, where nothing was allocated and so
			// nothing must be freed.
			if (this._ip != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(this._ip);
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([In][MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Both branches release the memory the same way, so the flag makes no difference here.
			if (!disposing)
			{
				this.ReleaseUnmanaged();
				return;
			}
			else
			{
				this.ReleaseUnmanaged();
				return;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}

namespace CrtImplementationDetails
{
	/// <summary>
	/// Exception for a C++ module that failed to load; the Nested constant is the text for a second
	/// exception that follows the first.
	/// </summary>
	[Serializable]
	internal class ModuleLoadException : Exception
	{
		public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

		protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public ModuleLoadException(String message, Exception innerException) : base(message, innerException)
		{
		}

		public ModuleLoadException(String message) : base(message)
		{
		}
	}

	/// <summary>
	/// Carries the primary exception as InnerException and a later one as NestedException, and both
	/// appear in ToString and in the serialized data.
	/// </summary>
	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		private Exception nestedException;

		private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

		public Exception NestedException
		{
			get
			{
				return this.nestedException;
			}
			set
			{
				this.nestedException = value;
			}
		}

		protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Reads back the entry that GetObjectData writes under "NestedException", so the two
			// keys must match.
			this.NestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
		}

		public ModuleLoadExceptionHandlerException(String message, Exception innerException, Exception nestedException) : base(message, innerException)
		{
			this.NestedException = nestedException;
		}

		public override string ToString()
		{
			String nestedText;
			String innerText;
			// A null inner or nested exception becomes an empty string, and the message is treated
			// the same way, so each of the four format arguments is non-null.
			if (base.InnerException != null)
			{
				innerText = base.InnerException.ToString();
			}
			else
			{
				innerText = String.Empty;
			}
			if (this.NestedException != null)
			{
				nestedText = this.NestedException.ToString();
			}
			else
			{
				nestedText = String.Empty;
			}
			Object[] args = new object[4];
			args[0] = base.GetType();
			String message = base.Message;
			args[1] = (message == null ? String.Empty : message);
			args[2] = (innerText == null ? String.Empty : innerText);
			args[3] = (nestedText == null ? String.Empty : nestedText);
			// For example, a message of "load failed" with no inner and no nested exception gives
			// the type name, then ": load failed", then two delimited sections with nothing
			// between their markers.
			return String.Format(ModuleLoadExceptionHandlerException.formatString, args);
		}

		[SecurityCritical]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("NestedException", this.NestedException, typeof(Exception));
		}
	}

	/// <summary>
	/// Singleton stack of EventHandler callbacks that run when the domain unloads or the process
	/// exits; every push and run takes the static lock.
	/// </summary>
	internal class ModuleUninitializer : Stack
	{
		private static object @lock;

		internal static ModuleUninitializer _ModuleUninitializer;

		[SecurityCritical]
		static ModuleUninitializer()
		{
			ModuleUninitializer.@lock = new object();
			ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
		}

		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			// One delegate serves both events, so the same stacked handlers run for whichever
			// event fires.
			EventHandler eventHandler = new EventHandler(this.SingletonDomainUnload);
			AppDomain.CurrentDomain.DomainUnload += eventHandler;
			AppDomain.CurrentDomain.ProcessExit += eventHandler;
		}

		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			Boolean lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
				// PrepareDelegate prepares the handler ahead of time for the constrained region
				// used at unload, and Push puts it on top of the stack, so it runs before every
				// earlier handler.
				RuntimeHelpers.PrepareDelegate(handler);
				base.Push(handler);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(ModuleUninitializer.@lock);
				}
			}
		}

		[PrePrepareMethod]
		[SecurityCritical]
		private void SingletonDomainUnload(Object source, EventArgs arguments)
		{
			Boolean lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
				// A Stack enumerates from top to bottom, so handlers run newest first: if A is
				// added and then B, B runs before A. Handlers are not popped, and an exception
				// from one stops the loop, while the outer finally still releases the lock.
				IEnumerator enumerator = this.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						((EventHandler)enumerator.Current).Invoke(source, arguments);
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(ModuleUninitializer.@lock);
				}
			}
		}
	}
}

/// <summary>
/// The size, 40 bytes, comes from StructLayout.Size rather than from the single Int64 field;
/// managed code never reads _data and only reserves the space.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 40)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock40
{
	private Int64 _data;
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct NativeBlock12
{
	private Int32 _data;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HINSTANCE__
{
	private Int32 _data;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HRSRC__
{
	private Int32 _data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ICLRRuntimeHost
{
	private Int64 _data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ICorRuntimeHost
{
	private Int64 _data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IUnknown
{
	private Int64 _data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct _EXCEPTION_POINTERS
{
	private Int64 _data;
}

/// <summary>
/// Declared as 16 bytes although the field is an Int32, so StructLayout.Size decides the footprint
/// here as well.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[UnsafeValueType]
[NativeCppClass]
internal struct _GUID
{
	private Int32 _data;
}

[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal struct _RTL_CRITICAL_SECTION
{
	private Int64 _data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[UnsafeValueType]
internal struct __s_GUID
{
	private Int32 _data;
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[UnsafeValueType]
[NativeCppClass]
internal struct _s__CatchableType
{
	private Int32 _data;
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct _s__ThrowInfo
{
	private Int32 _data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeBlock8
{
	private Int64 _data;
}

namespace CrtImplementationDetails
{
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct LanguageSupport
	{
		private Int64 _data;
	}
}

namespace Autodesk.WebServices
{
	/// <summary>
	/// An opaque 16-byte block like those above, with no members that managed code can use.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[NativeCppClass]
	internal struct Buffer
	{
		private Int64 _data;
	}

	/// <summary>
	/// Values cross to kx as ints in SignRequest, so each number here must stay fixed; renumbering
	/// an entry would change what the native side receives.
	/// </summary>
	public enum CHttpMethod
	{
		Get = 0,
		Post = 1,
		Head = 2,
		Put = 3,
		Remove = 4,
		PropFind = 5,
		Move = 6,
		MkCol = 7,
		Copy = 8,
		Lock = 9,
		Unlock = 10,
		Checkin = 11,
		Checkout = 12,
		Uncheckout = 13,
		CancelUpload = 14,
		Report = 15,
		UpdateMethod = 16,
		PropPatch = 17,
		GetLib = 18,
		Options = 19,
		VersionControl = 20
	}

	/// <summary>
	/// Also passed to kx by number, so the values 0 to 3 must stay as they are.
	/// </summary>
	public enum CParsingMode
	{
		ParseForRequestContent = 0,
		ParseForInlineQuery = 1,
		ParseForHeaderArguments = 2,
		ParseForSignatureBaseString = 3
	}

	/// <summary>
	/// SetConfiguration and SetServer cast this to WebServices.Server by number; ProductionServer,
	/// which is 0, is also the default in the configuration.
	/// </summary>
	public enum CServer
	{
		ProductionServer = 0,
		StagingServer = 1,
		DevelopmentServer = 2
	}

	/// <summary>
	/// An opaque 32-byte block; SignRequest passes its parameters as two pointer arrays and does
	/// not use this struct.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	[NativeCppClass]
	internal struct RequestParam
	{
		private Int64 _data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[NativeCppClass]
	internal struct WebServicesConfiguration
	{
		private Int64 _data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct WebServicesManager
	{
		private Int64 _data;
	}
}

namespace msclr.interop.details
{
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct MarshalHandle8
	{
		private Int64 _data;
	}
}

namespace ATL
{
	/// <summary>
	/// Like the blocks above, these ATL structs only fix a size through StructLayout;
	/// CAtlBaseModule, for instance, reserves 96 bytes even though its field takes 8.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 96)]
	[NativeCppClass]
	internal struct CAtlBaseModule
	{
		private Int64 _data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 48)]
	[UnsafeValueType]
	[NativeCppClass]
	internal struct CAtlStringMgr
	{
		private Int64 _data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[NativeCppClass]
	internal struct CStringData
	{
		private Int64 _data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct CAtlException
	{
		private Int32 _data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 72)]
	[NativeCppClass]
	internal struct CAtlComModule
	{
		private Int64 _data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[NativeCppClass]
	internal struct _ATL_OBJMAP_CACHE
	{
		private Int64 _data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 64)]
	[NativeCppClass]
	internal struct _ATL_OBJMAP_ENTRY110
	{
		private Int64 _data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct AtlNativeCell8
	{
		private Int64 _data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct AtlNativeRef8
	{
		private Int64 _data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct IAtlStringMgr
	{
		private Int64 _data;
	}

	/// <summary>
	/// The declared size of 2 matches the Int16 field, so here the field and the layout size agree.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 2)]
	[UnsafeValueType]
	[NativeCppClass]
	internal struct ATLSTRINGRESOURCEIMAGE
	{
		private Int16 _data;
	}
}
