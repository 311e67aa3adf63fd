/*
 * Holds a Monitor lock on the given object from construction until Dispose, so a using block
 * scopes the critical section.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Threading;
using LanguageSupport_s;

internal class Lock : IDisposable
{
	public Lock(object pObject)
	{
		m_pObject = pObject;
		Monitor.Enter(m_pObject);
	}

	private void Unlock()
	{
		Monitor.Exit(m_pObject);
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Exit runs only on the disposing path; a false argument releases nothing.
		if (disposing)
		{
			Monitor.Exit(m_pObject);
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	private object m_pObject;
}
