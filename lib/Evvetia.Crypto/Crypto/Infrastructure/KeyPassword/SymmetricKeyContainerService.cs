using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems;
using Evvetia.Crypto.Infrastructure.KeyPassword.Entities;
using Evvetia.Extension;
using Evvetia.Serializer.Serializer;

namespace Evvetia.Crypto.Infrastructure.KeyPassword
{
	/// <summary>
	/// The one reader of password texts. A password, as kept in <see cref="PasswordExchange.PassWord"/>
	/// (code page 1251, the issued password without its first two characters, upper case), is
	/// <c>S K N1-N2-…-C</c>:
	/// <list type="bullet">
	/// <item>S: the subject, one character read with <c>DeCompress()</c>;</item>
	/// <item>K: the kind: 'П' password (first variant number), 'О' distribution (computer position,
	/// skip, count), 'Р' reserve (computer position, first variant number, count);</item>
	/// <item>N: decimal numbers; C: the check number, the first four bytes of
	/// MD5("yyyyMMdd|region|station|S K N1-…-Nk") (UTF-8) as a little-endian unsigned number,
	/// modulo 10000.</item>
	/// </list>
	/// A password whose check does not fit the exam date, region and station is not for this
	/// station and is skipped.
	/// </summary>
	public class SymmetricKeyContainerService : ISymmetricKeyContainerService
	{
		private readonly IBSerializer _serializer;

		public SymmetricKeyContainerService(IBSerializer serializer)
		{
			_serializer = serializer;
		}

		public DecodedPasswordPassword GetPasswordItem(byte[] keyPassword, DecodedPasswordArgument arg)
		{
			return Read(keyPassword, arg, 'П', 1)
				.Select(n => new DecodedPasswordPassword { FirstEvvetiaNumber = n[0] })
				.FirstOrDefault();
		}

		public IEnumerable<DecodedPasswordDistribution> GetDistributionItem(byte[] keyPassword, DecodedPasswordArgument arg)
		{
			return Read(keyPassword, arg, 'О', 3)
				.Select(n => new DecodedPasswordDistribution { ComputerPosition = (int)n[0], SkipDelta = (int)n[1], EvvetiaNumbersCount = (int)n[2] })
				.ToArray();
		}

		public IEnumerable<DecodedPasswordReserve> GetReserveItem(byte[] keyPassword, DecodedPasswordArgument arg)
		{
			return Read(keyPassword, arg, 'Р', 3)
				.Select(n => new DecodedPasswordReserve { ComputerPosition = (int)n[0], FirstEvvetiaNumber = n[1], EvvetiaNumbersCount = (int)n[2] })
				.ToArray();
		}

		private IEnumerable<long[]> Read(byte[] keyPassword, DecodedPasswordArgument arg, char kind, int count)
		{
			if (keyPassword == null || keyPassword.Length == 0)
			{
				return Enumerable.Empty<long[]>();
			}

			var result = new List<long[]>();
			foreach (var exchange in _serializer.Deserialize<PasswordExchange[]>(keyPassword) ?? new PasswordExchange[0])
			{
				var text = Encoding.GetEncoding(1251).GetString(exchange.PassWord ?? new byte[0]);
				if (text.Length < 3 || text[1] != kind || text.Substring(0, 1).DeCompress() != arg.SubjectCode)
				{
					continue;
				}

				var parts = text.Substring(2).Split('-');
				var numbers = parts.Select(p => long.TryParse(p, NumberStyles.None, CultureInfo.InvariantCulture, out var n) ? n : -1).ToArray();
				if (parts.Length != count + 1 || numbers.Contains(-1)
					|| numbers[count] != Check(text.Substring(0, text.LastIndexOf('-')), arg))
				{
					continue;
				}

				result.Add(numbers.Take(count).ToArray());
			}

			return result;
		}

		private static long Check(string body, DecodedPasswordArgument arg)
		{
			var text = string.Format(CultureInfo.InvariantCulture, "{0:yyyyMMdd}|{1}|{2}|{3}", arg.ExamDate, arg.RegionCode, arg.StationCode, body);
			using (var md5 = MD5.Create())
			{
				return System.BitConverter.ToUInt32(md5.ComputeHash(Encoding.UTF8.GetBytes(text)), 0) % 10000;
			}
		}
	}
}
