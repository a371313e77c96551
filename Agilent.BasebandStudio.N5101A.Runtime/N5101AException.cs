/*
 * Defines device error codes and an exception that carries one, exposed through ErrorCode.
 */
using System;

namespace Agilent.BasebandStudio.N5101A.Runtime {
	public enum N5101AError {
		/// <summary>
		/// Pinning Critical to 1 makes the later members 2 through 7, so no member has the value 0.
		/// </summary>
		Critical = 1,
		DeviceNotFound,
		SimulationConfiguration,
		NotQwordAligned,
		DoneDidNotGoHigh,
		InitDeasserted,
		NoTargetResponse
	}

	public class N5101AException : ApplicationException {
		private N5101AError _Status;

		public N5101AException(N5101AError status) : base() {
			_Status = status;
		}

		public N5101AException(N5101AError status, string message) : base(message) {
			_Status = status;
		}

		public N5101AError ErrorCode {
			get { return _Status; }
		}
	}
}
