namespace PersianBlue
{
	using System;
	using System.IO;
	using System.Threading;

	public delegate void delegatePutFromNtiCaller(Stream source, string name, string type, long length);

	/// <summary>
	/// Runs a put on a worker thread, since the Compact Framework has no delegate BeginInvoke.
	/// </summary>
	public class PutFromNtiCaller
	{
		private delegatePutFromNtiCaller m_Put;

		public PutFromNtiCaller(delegatePutFromNtiCaller put)
		{
			m_Put = put;
		}

		/// <summary>
		/// When the put ends, callback gets the returned result, whose AsyncState is state.
		/// </summary>
		public IAsyncResult BeginInvoke(Stream source, string name, string type, long length, AsyncCallback callback, object state)
		{
			PutResult result = new PutResult(state);
			Thread worker = new Thread(delegate()
			{
				try
				{
					m_Put(source, name, type, length);
				}
				catch (Exception ex)
				{
					result.Error = ex;
				}
				result.Done.Set();
				if (callback != null) callback(result);
			});
			worker.IsBackground = true;
			worker.Start();
			return result;
		}

		/// <summary>
		/// Waits for the put and rethrows what it threw.
		/// </summary>
		public void EndInvoke(IAsyncResult ar)
		{
			PutResult result = (PutResult)ar;
			result.Done.WaitOne();
			if (result.Error != null) throw result.Error;
		}

		private class PutResult : IAsyncResult
		{
			public readonly ManualResetEvent Done = new ManualResetEvent(false);
			public Exception Error;
			private object m_State;

			public PutResult(object state)
			{
				m_State = state;
			}

			public object AsyncState
			{
				get { return m_State; }
			}

			public WaitHandle AsyncWaitHandle
			{
				get { return Done; }
			}

			public bool CompletedSynchronously
			{
				get { return false; }
			}

			public bool IsCompleted
			{
				get { return Done.WaitOne(0, false); }
			}
		}
	}
}
