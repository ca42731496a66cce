using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Evvetia.Extension
{
	public static class CommonExtension
	{
		private const string CompressAlphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

		public static void Do<T>(this IEnumerable<T> items, Action<T> action)
		{
			foreach (var item in items)
			{
				action(item);
			}
		}

		public static bool Null(this object value)
		{
			return value == null;
		}

		public static T To<T>(this string value)
		{
			var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// MD5 в виде 32 шестнадцатеричных цифр.
		/// </summary>
		public static string GetMd5Hash(this byte[] data)
		{
			using (var md5 = MD5.Create())
			{
				return ToHex(md5.ComputeHash(data));
			}
		}

		public static string GetMd5Hash(this Stream stream)
		{
			using (var md5 = MD5.Create())
			{
				return ToHex(md5.ComputeHash(stream));
			}
		}

		private static string ToHex(byte[] hash)
		{
			var sb = new StringBuilder(hash.Length * 2);
			foreach (var b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Номер штрихкода, сложенный по XOR с коротким именем токена; той же длины, что и штрихкод.
		/// </summary>
		public static string GetXorResult(this int shortTokenName, string barcode)
		{
			var value = long.Parse(barcode, NumberStyles.None, CultureInfo.InvariantCulture) ^ shortTokenName;
			return value.ToString(new string('0', barcode.Length), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Коллекции содержат одни и те же элементы (без учёта порядка и повторов).
		/// </summary>
		public static bool IsCollectionsEquals<T>(this IEnumerable<T> first, IEnumerable<T> second)
		{
			return new HashSet<T>(first).SetEquals(second);
		}

		/// <summary>
		/// Число из сжатой записи (цифры 0-9 и A-Z, основание 36).
		/// </summary>
		public static long DeCompress(this string value)
		{
			long result = 0;
			foreach (var c in value.ToUpperInvariant())
			{
				var digit = CompressAlphabet.IndexOf(c);
				if (digit < 0)
				{
					throw new FormatException($"Недопустимый символ '{c}' в сжатой записи числа");
				}
				result = result * CompressAlphabet.Length + digit;
			}
			return result;
		}

		/// <summary>
		/// CN субъекта сертификата.
		/// </summary>
		public static string CN(this X509Certificate2 certificate)
		{
			return certificate.GetNameInfo(X509NameType.SimpleName, false);
		}

		/// <summary>
		/// Короткое имя токена: число из последних цифр CN сертификата (0, если цифр нет).
		/// </summary>
		public static int GetShortTokenName(this X509Certificate2 certificate)
		{
			var cn = certificate.CN() ?? string.Empty;
			var digits = new string(cn.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());
			if (digits.Length > 9)
			{
				digits = digits.Substring(digits.Length - 9);
			}
			return digits.Length == 0 ? 0 : int.Parse(digits, CultureInfo.InvariantCulture);
		}
	}
}
