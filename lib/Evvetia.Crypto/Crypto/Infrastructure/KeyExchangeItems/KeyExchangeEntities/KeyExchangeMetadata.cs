using System;
using System.Collections.Generic;

namespace Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities
{
	/// <summary>
	/// The access key file of an exam: for whom it is issued, the subjects' keys and the rooms with
	/// their participant counts.
	/// </summary>
	public class KeyExchangeMetadata
	{
		public DateTime ExamDate { get; set; }

		public int RegionCode { get; set; }

		public int StationCode { get; set; }

		public IEnumerable<KeyExchange> KeyExchanges { get; set; }

		public IEnumerable<KeyAuditoryInfo> AuditoiesInfo { get; set; }
	}
}
