/*
 * Validation contract for full packages and exchange keys. It checks a metadata type string and
 * builds Item results for unknown-type or invalid packages. Package metadata is validated against
 * exam date and region, station and subject codes, and keys the same way plus auditory code and
 * hash.
 */
using System;
using System.Collections.Generic;
using Evvetia.Common.Infrastructure;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.Entities.Packages;
using Evvetia.ValidationMessage;
using Evvetia.ValidationMessage.Enums;
using UICommon;

namespace Evvetia.Print.Client.Core.Core.KeyFullPackageValidators
{
	public interface IKeyFullPackageValidator
	{
		bool ExistType(string packageMetadata, bool usListening);

		Item NotExistType(KeyValuePair<string, FullPackageMetadata> file);

		Item InvalidMetadata(KeyValuePair<string, FullPackageMetadata> file, string invalidParamsMessage, string errorsMessage, string recomendationMessage, CheckRuleResult checkResult);

		FullPackageValidateResult ValidateMetadata(FullPackageMetadata packageMetadata, string packagePath,
			DateTime examDate, int regionCode, int stationCode, int subjectCode);

		IEnumerable<EvvetiaValidatorMessage> ValidateKey(KeyExchangeMetadata keyMetadata, DateTime examDate, int regionCode,
			int subjectCode, int stationCode, int auditoryCode, string hash);

		/// <summary>
		/// Both take subjectCode and hash; one extracts auditorium numbers from a single key, the
		/// other filters a key set down to the station's keys.
		/// </summary>
		int[] GetAuditoriumsFromKey(KeyExchangeMetadata keyMetadata, int subjectCode, string hash);

		IEnumerable<KeyExchange> GetKeyForStation(IEnumerable<KeyExchange> keysKeyExchanges, int subjectCode, string hash);
	}
}
