/*
 * Lets a Unity coroutine yield on an RpcClient connection attempt. The constructor subscribes to
 * Connected, the first MoveNext calls Connect, and MoveNext keeps returning true until the
 * Connected handler or a thrown exception clears _isWaiting. The handler is then unsubscribed, and
 * IsConnected, Error and Exception hold the outcome.
 */
using System;
using System.Collections;
using Common.Net;
using UnityEngine;

namespace Common.Net.Internal
{
	public class YieldConnectResponse : IEnumerator
	{
		private RpcClient _rpc;
		private bool _isConnecting;
		private bool _isWaiting;

		#region IEnumerator

		object IEnumerator.Current {
			get { return null; }
		}

		bool IEnumerator.MoveNext ()
		{
			if (!_isConnecting) {
				_isConnecting = true;
				try {
					_rpc.Connect ();
				} catch (Exception e) {
					Error = e.Message;
					Exception = e;

					_isWaiting = false;
				}
			}

			if (!_isWaiting)
				_rpc.Connected -= OnRpcConnected;
			return _isWaiting;
		}

		void IEnumerator.Reset ()
		{
			throw new NotSupportedException ();
		}

		#endregion

		public YieldConnectResponse (RpcClient rpc)
		{
			rpc.Connected += OnRpcConnected;

			_rpc = rpc;
			_isWaiting = true;
		}

		void OnRpcConnected (RpcConnectArgs args)
		{
			IsConnected = args.IsConnected;
			Error = args.Error;
			Exception = args.Exception;

			_isWaiting = false;
		}

		public bool IsConnected { get; private set; }

		public string Error { get; private set; }

		public Exception Exception { get; private set; }

		/// <summary>
		/// True if the server reported an error string or an exception was recorded.
		/// </summary>
		public bool HasError { get { return Error != null || Exception != null; } }
	}
}
