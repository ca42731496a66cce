/*
 * Compares the data recorded in a full package or an access key file with the current exam and
 * turns each mismatch into a validator message. Callers such as AppConfigContainer pass the exam's
 * date, region, subject, station and room; the key checks filter the key exchanges through
 * GetKeyForStation, which the package manager's GetKeys also uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evvetia.Creator.Package;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.Entities.Packages;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.ValidationMessage;
using Evvetia.ValidationMessage.Enums;
using UICommon;

namespace Evvetia.Print.Client.Core.Core.KeyFullPackageValidators
{
	/// <summary>
	/// Checks full packages and access keys against the exam: the date and subject must match,
	/// a key must be issued for the station, another region is only a warning. A non-null hash
	/// (the certificate thumbprint a key is issued for) narrows the keys to that token.
	/// </summary>
	public class FullPackageValidatorOge20 : IKeyFullPackageValidator
	{
		/// <summary>True when the file is a full package (of a listening subject when usListening).</summary>
		public bool ExistType(string packageMetadata, bool usListening)
		{
			// A missing path gives null without reading, so a deleted or mistyped file yields
			// false rather than a read failure.
			var metadata = File.Exists(packageMetadata) ? new PackageCreator().ReadFullPackageMetadata(packageMetadata) : null;
			// With usListening false any readable package passes; with it true the package's
			// subject must also be a voice exam.
			return metadata != null && (!usListening || Events.IsVoiceExam(metadata.SubjectCode));
		}

		public Item NotExistType(KeyValuePair<string, FullPackageMetadata> file)
		{
			return new Item(Path.GetFileName(file.Key))
			{
				CheckResult = CheckRuleResult.Error,
				Text = $"Файл {Path.GetFileName(file.Key)} не является интернет-пакетом"
			};
		}

		public Item InvalidMetadata(KeyValuePair<string, FullPackageMetadata> file, string invalidParamsMessage, string errorsMessage,
			string recomendationMessage, CheckRuleResult checkResult)
		{
			return new Item(Path.GetFileName(file.Key))
			{
				CheckResult = checkResult,
				Text = invalidParamsMessage,
				DataError = new DataError
				{
					Title = Path.GetFileName(file.Key),
					RedText = errorsMessage,
					Header = invalidParamsMessage,
					Text = recomendationMessage
				}
			};
		}

		public FullPackageValidateResult ValidateMetadata(FullPackageMetadata packageMetadata, string packagePath, DateTime examDate,
			int regionCode, int stationCode, int subjectCode)
		{
			var result = new FullPackageValidateResult();
			// A null package gets one incorrect-data message and none of the field checks below.
			if (packageMetadata == null)
			{
				result.Messages.Add(EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.EvvetiaIncorrectData));
				return result;
			}

			// Dates are compared by day only, so a time of day in either value does not matter;
			// each check adds its own message, so one package can get all three.
			if (packageMetadata.ExamDate.Date != examDate.Date)
				result.Messages.Add(EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.EvvetiaExamDate));
			if (packageMetadata.RegionCode != regionCode)
				result.Messages.Add(EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.EvvetiaWrongRegion));
			if (packageMetadata.SubjectCode != subjectCode)
				result.Messages.Add(EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.EvvetiaWrongSubject));
			return result;
		}

		public IEnumerable<EvvetiaValidatorMessage> ValidateKey(KeyExchangeMetadata keyMetadata, DateTime examDate, int regionCode,
			int subjectCode, int stationCode, int auditoryCode, string hash)
		{
			var result = new List<EvvetiaValidatorMessage>();
			if (keyMetadata.ExamDate.Date != examDate.Date)
				result.Add(EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.Error_InvalidExamInfo));
			// A key from another region only warns, so AppConfigContainer.SetKey, which refuses
			// only on Error results, still stores it.
			if (keyMetadata.RegionCode != regionCode)
				result.Add(EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.Warning_DifferentRegion));
			if (keyMetadata.StationCode != stationCode)
				result.Add(EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.Error_DifferentStation));
			// A null exchange list counts as empty and so gives the subject error; with hash set,
			// a key for the right subject but another token also fails here.
			if (!GetKeyForStation(keyMetadata.KeyExchanges ?? Enumerable.Empty<KeyExchange>(), subjectCode, hash).Any())
				result.Add(EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.Error_DifferentSubject));
			return result;
		}

		public int[] GetAuditoriumsFromKey(KeyExchangeMetadata keyMetadata, int subjectCode, string hash)
		{
			// A null key or room list gives an empty array; Distinct drops repeats, e.g. rooms
			// (subject 2, room 5), (2, 5), (3, 7) for subject 2 give [5].
			return (keyMetadata?.AuditoiesInfo ?? Enumerable.Empty<KeyAuditoryInfo>())
				.Where(x => x.SubjectCode == subjectCode)
				.Select(x => x.AuditoryCode)
				.Distinct()
				.ToArray();
		}

		public IEnumerable<KeyExchange> GetKeyForStation(IEnumerable<KeyExchange> keysKeyExchanges, int subjectCode, string hash)
		{
			// The filter is lazy and runs each time the result is enumerated; the thumbprint is
			// compared ignoring case, and a null hash keeps every key of the subject.
			return keysKeyExchanges.Where(x => x.SubjectCode == subjectCode
				&& (hash == null || string.Equals(x.Thumbprint, hash, StringComparison.OrdinalIgnoreCase)));
		}
	}

	/// <summary>
	/// The unified exam checks packages and keys by the same rules.
	/// </summary>
	public class FullPackageValidatorEge : FullPackageValidatorOge20
	{
	}
}
