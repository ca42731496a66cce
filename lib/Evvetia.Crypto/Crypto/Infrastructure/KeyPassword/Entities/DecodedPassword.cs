using System;

namespace Evvetia.Crypto.Infrastructure.KeyPassword.Entities
{
	/// <summary>
	/// For whom the passwords of a password key are read.
	/// </summary>
	public class DecodedPasswordArgument
	{
		public DateTime ExamDate { get; set; }

		public int RegionCode { get; set; }

		public int StationCode { get; set; }

		public int SubjectCode { get; set; }

		public int ComputerPosition { get; set; }
	}

	/// <summary>
	/// The subject's password: the variant number the distribution starts at.
	/// </summary>
	public class DecodedPasswordPassword
	{
		public long FirstEvvetiaNumber { get; set; }
	}

	/// <summary>
	/// A block of variants for a computer: <see cref="EvvetiaNumbersCount"/> numbers,
	/// <see cref="SkipDelta"/> places after the running number.
	/// </summary>
	public class DecodedPasswordDistribution
	{
		public int ComputerPosition { get; set; }

		public int SkipDelta { get; set; }

		public int EvvetiaNumbersCount { get; set; }
	}

	/// <summary>
	/// A reserve block of variants for a computer, from its own first number.
	/// </summary>
	public class DecodedPasswordReserve
	{
		public int ComputerPosition { get; set; }

		public long FirstEvvetiaNumber { get; set; }

		public int EvvetiaNumbersCount { get; set; }
	}
}
