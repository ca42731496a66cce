namespace Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities
{
	/// <summary>
	/// A room listed in the access key file.
	/// </summary>
	public class KeyAuditoryInfo
	{
		public int SubjectCode { get; set; }

		public int AuditoryType { get; set; }

		public int AuditoryCode { get; set; }

		public int ParticipantCount { get; set; }
	}
}
