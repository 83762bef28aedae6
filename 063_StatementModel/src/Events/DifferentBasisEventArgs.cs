/*
 * Event data carrying one message string, set in the constructor and exposed read-only.
 */
using System;

namespace StatementModel.Events {
	public class DifferentBasisEventArgs : EventArgs {
		private string _differentBasisUsedMessage;

		public string DifferentBasisUsedMessage {
			get { return _differentBasisUsedMessage; }
		}

		public DifferentBasisEventArgs(string differentBasisUsedMessage) {
			_differentBasisUsedMessage = differentBasisUsedMessage;
		}
	}
}
