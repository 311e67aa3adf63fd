/*
 * Tracks module load and unload state, moves managed objects in and out of native structures
 * through GCHandles, and exposes the service control entry points. Native structures hold a
 * GCHandle pointer in their first eight bytes, and the Create, Set, Get, Find and Free helpers
 * read that pointer, replace the handle's target, or free it. Initialize and Cleanup keep the
 * counter ah balanced across load failures, and DomainUnload runs the app-domain exit path once
 * per domain. The Opm_ methods work on the web service table, a Dictionary keyed by service ID,
 * and log each result or caught exception through COmpServiceIFLog instead of letting it
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using LanguageSupport_s;

internal static partial class Module1
{
	/// <summary>
	/// Progress of native initialization, returned to None by ResetNativeInitState;
	/// FixedAddressValueType keeps each of these statics at one fixed address.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State nativeInitState;

	[FixedAddressValueType]
	internal static bool isDefaultDomain;

	[FixedAddressValueType]
	internal static Progress.State perProcessInitState;

	[FixedAddressValueType]
	internal static Progress.State perAppDomainInitState;

	/// <summary>
	/// Kept as int so DomainUnload can set it with Interlocked.Exchange; 0 means the unload path
	/// has not run yet.
	/// </summary>
	[FixedAddressValueType]
	internal static int isUninitialized;

	/// <summary>
	/// Must be non-zero before DomainUnload does any work.
	/// </summary>
	[FixedAddressValueType]
	internal static int isInitialized;

	[FixedAddressValueType]
	internal static Progress.State vtablesInitState;

	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Begin and end of the app-domain exit list, held as arrays of function pointers, with its
	/// size kept in __exit_list_size_app_domain.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	[FixedAddressValueType]
	internal static COmpServiceIF serviceInterface;

	/// <summary>
	/// The bodies of these extern methods are native; managed code here only calls them.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public static extern unsafe void* _getFiberPtrId();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	public static extern void _amsg_exit(int p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public static extern void __security_init_cookie();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	public static extern void Sleep(uint p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	public static extern void ThrowModuleLoadException(string p0, Exception p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleLoadException(string p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void AbortModuleLoad();

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void ThrowNestedModuleLoadException(Exception p0, Exception p1);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void RegisterModuleUninitializer(EventHandler p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	public static extern void _cexit();

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int strncpy_s(sbyte* p0, ulong p1, sbyte* p2, ulong p3);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	public static extern int __CxxQueryExceptionSize();

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe int __CxxDetectRethrow(void* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe void DeleteArray(void* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	public static extern unsafe void* NewArray(ulong p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void delete(void* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe void* @new(ulong p0);

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSafeForManagedCode()
	{
		int inDllMain;
		// uint.MaxValue means no DllMain reason is recorded, so the caller is not inside DllMain
		// and the result is true.
		if (Module1.__native_dllmain_reason == uint.MaxValue)
		{
			inDllMain = 0;
		}
		else
		{
			inDllMain = 1;
		}
		bool result;
		if (inDllMain == 0)
		{
			result = true;
		}
		else
		{
			int inVcclrit;
			if (Module1.__native_vcclrit_reason == uint.MaxValue)
			{
				inVcclrit = 0;
			}
			else
			{
				inVcclrit = 1;
			}
			if (inVcclrit != 0)
			{
				result = true;
			}
			else
			{
				int notInAttachOrDetach;
				// Inside DllMain, reason 1 (process attach) and reason 0 (process detach) make the
				// result false; any other reason, such as thread attach, gives true.
				if ((byte)((Module1.__native_dllmain_reason == 1U) ? 1 : 0) == 0 && (byte)((Module1.__native_dllmain_reason == 0U) ? 1 : 0) == 0)
				{
					notInAttachOrDetach = 1;
				}
				else
				{
					notInAttachOrDetach = 0;
				}
				result = (notInAttachOrDetach != 0);
			}
		}
		return result;
	}

	/// <summary>
	/// Does nothing beyond GC.KeepAlive and returns 0 for any cookie.
	/// </summary>
	internal static unsafe int KeepAliveCallback(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsInitialization()
	{
		int needsInitialization;
		// True when bu() holds and ad is false, or when bv() holds, ag is false and native startup
		// is still __uninitialized; otherwise false.
		if (Module1.bu() && !Module1.ad)
		{
			needsInitialization = 1;
		}
		else
		{
			int nativeNeedsInitialization;
			if (Module1.bv() && !Module1.ag && Module1.__native_startup_state == __enative_startup_state.__uninitialized)
			{
				nativeNeedsInitialization = 1;
			}
			else
			{
				nativeNeedsInitialization = 0;
			}
			if (nativeNeedsInitialization != 0)
			{
				needsInitialization = 1;
			}
			else
			{
				needsInitialization = 0;
			}
		}
		return needsInitialization != 0;
	}

	/// <summary>
	/// Each Reset method returns one flag or state to its starting value, without locking.
	/// </summary>
	internal static void ResetInitialized()
	{
		Module1.isInitialized = 0;
	}

	internal static void ResetUninitialized()
	{
		Module1.isUninitialized = 0;
	}

	internal static void ResetIsDefaultDomain()
	{
		Module1.isDefaultDomain = false;
	}

	internal static void ResetNativeInitState()
	{
		Module1.nativeInitState = Progress.State.None;
	}

	internal static void ResetPerAppDomainInitState()
	{
		Module1.perAppDomainInitState = Progress.State.None;
	}

	internal static void ResetVtablesInitState()
	{
		Module1.vtablesInitState = Progress.State.None;
	}

	internal static void ResetPerProcessInitState()
	{
		Module1.perProcessInitState = Progress.State.None;
	}

	/// <summary>
	/// Runs the same _app_exit_callback that DomainUnload calls.
	/// </summary>
	internal static void UninitializeAppDomain()
	{
		Module1._app_exit_callback();
	}

	/// <summary>
	/// Runs _exit_callback, then clears ad and ag, the flags that NeedsInitialization tests.
	/// </summary>
	internal static unsafe int UninitializeDefaultDomain(void* cookie)
	{
		Module1._exit_callback();
		Module1.ad = false;
		// _cexit runs and native startup goes back to __uninitialized only when ak is set; ak is
		// then cleared so this step is not repeated.
		if (Module1.ak)
		{
			Module1._cexit();
			Module1.__native_startup_state = __enative_startup_state.__uninitialized;
			Module1.ak = false;
		}
		Module1.ag = false;
		return 0;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void DomainUnload(object source, EventArgs arguments)
	{
		// Interlocked.Exchange returns the old value, so only the first call after initialization
		// passes; later calls read 1 and do nothing.
		if (Module1.isInitialized != 0 && Interlocked.Exchange(ref Module1.isUninitialized, 1) == 0)
		{
			// Decrement yields 0 only for the domain that brings ah back to zero, and only that
			// domain calls ck after its exit callbacks.
			bool isLastDomain = Interlocked.Decrement(ref Module1.ah) == 0;
			Module1._app_exit_callback();
			if (isLastDomain)
			{
				Module1.ck();
			}
		}
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal static unsafe void Cleanup(LanguageSupport* __context, Exception innerException)
	{
		// Undoes the increment made by Initialize; an exception raised here is passed together
		// with innerException to ThrowNestedModuleLoadException.
		try
		{
			bool isLastDomain = Interlocked.Decrement(ref Module1.ah) == 0;
			Module1.UninitializeAppDomain();
			if (isLastDomain)
			{
				Module1.ck();
			}
		}
		catch (Exception ex)
		{
			Module1.ThrowNestedModuleLoadException(innerException, ex);
		}
		catch
		{
			Module1.ThrowNestedModuleLoadException(innerException, null);
		}
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal static unsafe void Initialize(LanguageSupport* __context)
	{
		bool countIncremented = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// The failure message is stored first so the catch blocks can read it back with
			// GetStringRoot if any later step throws.
			Module1.SetStringRoot((StringRoot*)__context, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The increment sits in the finally of an empty try inside a constrained region, so ah
			// and countIncremented change together even if the thread is aborted.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref Module1.ah);
				countIncremented = true;
			}
			Module1.ch(__context);
		}
		catch (Exception ex)
		{
			// Cleanup runs only when ah was raised, which keeps the counter balanced; the load
			// exception is then thrown with the stored message.
			if (countIncremented)
			{
				Module1.Cleanup(__context, ex);
			}
			Module1.ThrowModuleLoadException(Module1.GetStringRoot((StringRoot*)__context), ex);
		}
		catch
		{
			if (countIncremented)
			{
				Module1.Cleanup(__context, null);
			}
			Module1.ThrowModuleLoadException(Module1.GetStringRoot((StringRoot*)__context), null);
		}
	}

	internal static unsafe void FreeContextHandle(LanguageSupport* __context)
	{
		// Reads the handle pointer from the first eight bytes, frees the handle and zeroes the
		// slot, so it must run once for each allocated handle.
		IntPtr value = new IntPtr(*(long*)__context);
		GCHandle gchandle = GCHandle.FromIntPtr(value);
		gchandle.Free();
		*(long*)__context = 0L;
	}

	[DebuggerStepThrough]
	internal static unsafe StringRoot* SetStringRoot(StringRoot* __context, string value)
	{
		// Replaces the target of a handle that must already be allocated in the slot; no new
		// handle is created.
		IntPtr handlePtr = new IntPtr(*(long*)__context);
		GCHandle gchandle = GCHandle.FromIntPtr(handlePtr);
		gchandle.Target = value;
		return __context;
	}

	internal static unsafe string GetStringRoot(StringRoot* __context)
	{
		IntPtr value = new IntPtr(*(long*)__context);
		return (string)GCHandle.FromIntPtr(value).Target;
	}

	internal static unsafe COmpServiceCtrlMng* CreateCtrlMngRoot(COmpServiceCtrlMng* instance)
	{
		// Allocates a handle with a null target and writes its pointer into the first eight bytes
		// of the instance; SetWebServiceTable later fills that target through the same slot,
		// because the cast to WebServiceTableRoot* keeps the address.
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)instance = (long)value.ToPointer();
		return instance;
	}

	internal static unsafe sbyte* Opm_LibInitialize(COmpServiceCtrlMng* _this)
	{
		sbyte* result;
		try
		{
			sbyte* pszResult = null;
			// A new empty table replaces whatever the handle held, so GetNewWebServiceID starts
			// again from 1.
			Module1.SetWebServiceTable((WebServiceTableRoot*)_this, new Dictionary<int, CWebServiceData>());
			pszResult = Module1.dk(true, null);
			COmpServiceIFLog.WriteLog("ompServiceCtrlMng.Opm_LibInitialize:" + COmpServiceIFLog.ConvertCharPtrToString(pszResult));
			result = pszResult;
		}
		catch (Exception ex)
		{
			COmpServiceIFLog.WriteLog("ompServiceCtrlMng.Opm_LibInitialize:" + ex.Message);
			// On failure the exception message is appended to the error tag and passed to dk with
			// false.
			result = Module1.dk(false, "OmpServiceCtrlMngErr_InternalException" + "-" + ex.Message);
		}

		return result;
	}

	internal static unsafe void Opm_LibUninitialize(COmpServiceCtrlMng* _this)
	{
		try
		{
			// Skips clearing when no table is set, for example before Opm_LibInitialize or after
			// an earlier uninitialize; the handle stays allocated with a null target, so a later
			// SetWebServiceTable can reuse it.
			if (Module1.FindWebServiceTable((WebServiceTableRoot*)_this) != null)
			{
				Module1.GetWebServiceTable((WebServiceTableRoot*)_this).Clear();
				Module1.SetWebServiceTable((WebServiceTableRoot*)_this, null);
			}
			COmpServiceIFLog.WriteLog("ompServiceCtrlMng.Opm_LibUninitialize:OK");
		}
		catch (Exception ex)
		{
			COmpServiceIFLog.WriteLog("ompServiceCtrlMng.Opm_LibUninitialize:" + ex.Message);
		}
	}

	internal static unsafe int IsErrorJobDelete(COmpServiceCtrlMng* _this, uint nIdCode)
	{
		int result;
		try
		{
			// Returns 1 when the ID is unknown, when any step throws, or when the service's
			// control object reports IsErrorJobDelete; returns 0 only when the service exists and
			// reports false.
			CWebServiceData objWebServiceData = Module1.GetWebServiceByID(_this, nIdCode);
			if (objWebServiceData == null)
			{
				result = 1;
			}
			else if (objWebServiceData.GetOmpServiceCtrlObj().IsErrorJobDelete())
			{
				result = 1;
			}
			else
			{
				result = 0;
			}
		}
		catch (Exception)
		{
			result = 1;
		}
		return result;
	}

	internal static unsafe uint GetNewWebServiceID(COmpServiceCtrlMng* _this)
	{
		try
		{
			// Returns the first ID not in the table, checking at most Count values: with keys
			// {1,2,4}, 1 and 2 are taken and 3 is returned; with keys {1,2,3} the loop ends and 4
			// is returned; with an empty table it returns 1.
			uint nIdCode = 1U;
			for (int i = 0; i < Module1.GetWebServiceTable((WebServiceTableRoot*)_this).Count; i++)
			{
				if (!Module1.GetWebServiceTable((WebServiceTableRoot*)_this).ContainsKey((int)nIdCode))
				{
					COmpServiceIFLog.WriteLog("ompServiceCtrlMng.GetNewWebServiceID:" + nIdCode);
					return nIdCode;
				}
				nIdCode += 1U;
			}
			COmpServiceIFLog.WriteLog("ompServiceCtrlMng.GetNewWebServiceID:" + nIdCode);
			return nIdCode;
		}
		catch (Exception ex)
		{
			COmpServiceIFLog.WriteLog("ompServiceCtrlMng.GetNewWebServiceID:" + ex.Message);
		}
		// 0 is returned only after an exception; the search itself starts at 1.
		return 0U;
	}

	internal static unsafe CWebServiceData GetWebServiceByID(COmpServiceCtrlMng* _this, uint nIdCode)
	{
		try
		{
			CWebServiceData objWebServiceData = null;
			// The uint ID is cast to int to form the key, and TryGetValue leaves null when the key
			// is absent, so a missing ID and a failed lookup both give null.
			Module1.GetWebServiceTable((WebServiceTableRoot*)_this).TryGetValue((int)nIdCode, out objWebServiceData);
			COmpServiceIFLog.WriteLog("ompServiceCtrlMng.GetWebServiceByID:OK");
			return objWebServiceData;
		}
		catch (Exception ex)
		{
			COmpServiceIFLog.WriteLog("ompServiceCtrlMng.GetWebServiceByID:" + ex.Message);
		}
		return null;
	}

	internal static unsafe object GetObjectRoot(ObjectRoot* instance)
	{
		IntPtr value = new IntPtr(*(long*)instance);
		return GCHandle.FromIntPtr(value).Target;
	}

	[DebuggerStepThrough]
	internal static unsafe WebServiceTableRoot* SetWebServiceTable(WebServiceTableRoot* _this, Dictionary<int, CWebServiceData> value)
	{
		// Writes into the handle already stored in the slot; the slot must hold an allocated
		// handle, as set up by CreateCtrlMngRoot.
		IntPtr handlePtr = new IntPtr(*(long*)_this);
		GCHandle gchandle = GCHandle.FromIntPtr(handlePtr);
		gchandle.Target = value;
		return _this;
	}

	internal static unsafe Dictionary<int, CWebServiceData> FindWebServiceTable(WebServiceTableRoot* _this)
	{
		// Reads the same slot as GetWebServiceTable and gives null when the handle's target is
		// null.
		IntPtr value = new IntPtr(*(long*)_this);
		return (Dictionary<int, CWebServiceData>)GCHandle.FromIntPtr(value).Target;
	}

	internal static unsafe Dictionary<int, CWebServiceData> GetWebServiceTable(WebServiceTableRoot* _this)
	{
		IntPtr value = new IntPtr(*(long*)_this);
		return (Dictionary<int, CWebServiceData>)GCHandle.FromIntPtr(value).Target;
	}

	internal static unsafe IdListRoot* CreateIdListRoot(IdListRoot* instance, List<int> value)
	{
		// Allocates a new handle for value and writes its pointer into the instance;
		// FreeIdListRoot releases it and zeroes the slot.
		IntPtr handlePtr = (IntPtr)GCHandle.Alloc(value);
		*(long*)instance = (long)handlePtr.ToPointer();
		return instance;
	}

	[DebuggerStepThrough]
	internal static unsafe void FreeIdListRoot(IdListRoot* instance)
	{
		IntPtr value = new IntPtr(*(long*)instance);
		GCHandle gchandle = GCHandle.FromIntPtr(value);
		gchandle.Free();
		*(long*)instance = 0L;
	}

	internal static unsafe List<int> GetIdList(IdListRoot* _this)
	{
		IntPtr value = new IntPtr(*(long*)_this);
		return (List<int>)GCHandle.FromIntPtr(value).Target;
	}

	internal static unsafe List<int> FindIdList(IdListRoot* _this)
	{
		IntPtr value = new IntPtr(*(long*)_this);
		return (List<int>)GCHandle.FromIntPtr(value).Target;
	}

	internal static unsafe sbyte* Opm_ReqSendJobData(uint nIdCode, int nIndex, byte* pbtData, int nSize)
	{
		sbyte* result;
		try
		{
			// Forwards to dh with the shared g_OmpServiceCtrlMng instance; a thrown exception
			// gives the same error result as in Opm_LibInitialize.
			sbyte* pszResult = Module1.dh(Module1.g_OmpServiceCtrlMng, nIdCode, nIndex, pbtData, nSize);
			COmpServiceIFLog.WriteLog("ompServiceIF.Opm_ReqSendJobData:" + COmpServiceIFLog.ConvertCharPtrToString(pszResult));
			result = pszResult;
		}
		catch (Exception ex)
		{
			COmpServiceIFLog.WriteLog("ompServiceIF.Opm_ReqSendJobData:" + ex.Message);
			result = Module1.dk(false, "OmpServiceCtrlMngErr_InternalException" + "-" + ex.Message);
		}

		return result;
	}

	internal static unsafe void Opm_ReleasePointerMemory(sbyte* pszData)
	{
		try
		{
			// A null pointer is skipped; a non-null one is released with DeleteArray.
			if (pszData != null)
			{
				Module1.DeleteArray(pszData);
				pszData = null;
			}
			COmpServiceIFLog.WriteLog("ompServiceIF.Opm_ReleasePointerMemory:OK");
		}
		catch (Exception ex)
		{
			COmpServiceIFLog.WriteLog("ompServiceIF.Opm_ReleasePointerMemory:" + ex.Message);
		}
	}
}
