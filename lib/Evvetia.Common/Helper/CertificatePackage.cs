using System;
using System.Collections;
using System.Collections.Generic;

namespace Evvetia.Common.Helper
{
	/// <summary>
	/// Пакет сертификатов: файлы сертификатов (DER), дата пакета и MD5 файла пакета.
	/// </summary>
	public class CertificatePackage : IEnumerable<byte[]>
	{
		private readonly List<byte[]> _certificates;

		public CertificatePackage(IEnumerable<byte[]> certificates)
		{
			_certificates = new List<byte[]>(certificates);
		}

		public DateTime? PackageDateTime { get; set; }

		public string Md5 { get; set; }

		public IEnumerator<byte[]> GetEnumerator() => _certificates.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
