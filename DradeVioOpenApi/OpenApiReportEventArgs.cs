/*
 * Event data for a received report, which passes the address and message unchanged to the base
 * class and exposes that message as Report.
 */
using System;

namespace DradeVio.OpenApi {
	internal class OpenApiReportEventArgs : OpenApiEventArgs {
		public OpenApiReportEventArgs(String address, OpenApiMessage message) : base(address, message) {}

		public OpenApiMessage Report {
			get {
				return m_Message;
			}
		}
	}
}
