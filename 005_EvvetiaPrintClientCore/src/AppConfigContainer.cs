using System;
using System.Collections.Generic;
using System.Linq;
using Evvetia.Common.AutofacImpl;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.Crypto.Interfaces;
using Evvetia.Print.Client.Core.Core.KeyFullPackageValidators;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Datasource.Data;
using Evvetia.Serializer.Serializer;
using Evvetia.ValidationMessage;
using Evvetia.ValidationMessage.Enums;

namespace Evvetia.Print.Client.Core
{
	/// <summary>
	/// The access key of the current exam: a key file (serialized <see cref="KeyExchangeMetadata"/>)
	/// or a password key (serialized <see cref="PasswordExchange"/> array), kept in the exam's
	/// symmetric key container, with the messages of the last load.
	/// </summary>
	public static class AppConfigContainer
	{
		private static readonly List<EvvetiaValidatorMessage> Errors = new List<EvvetiaValidatorMessage>();
		private static string _keyFileName;
		private static KeyExchangeMetadata _lastMetadata;

		public static KeyLoadStatus IsKeyToDecryptEvvetiaLoad()
		{
			return Events.GetSymmetricKeyContainer()?.Status ?? KeyLoadStatus.NotLoad;
		}

		/// <summary>
		/// Loads the key; with validate the key file is checked against the current exam, and a key
		/// with errors is not stored. False when nothing was stored (see <see cref="GetErrors"/>).
		/// </summary>
		public static bool SetKey(byte[] content, string fileName, bool validate)
		{
			Errors.Clear();
			_keyFileName = fileName;
			var metadata = TryDeserialize<KeyExchangeMetadata>(content);
			if (metadata?.KeyExchanges != null)
			{
				_lastMetadata = metadata;
				if (validate)
				{
					Errors.AddRange(Validate(metadata));
				}

				if (Errors.Any(x => x.CheckResult == CheckRuleResult.Error))
				{
					return false;
				}

				Events.SaveSymmetricKeyContainer(new SymmetricKeyContainer(content, null), fileName);
				return true;
			}

			var passwords = TryDeserialize<PasswordExchange[]>(content);
			if (passwords != null && passwords.Length > 0)
			{
				Events.SaveSymmetricKeyContainer(new SymmetricKeyContainer(null, content), fileName);
				return true;
			}

			_lastMetadata = null;
			Errors.Add(EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.Error_InvalidKeyFile));
			return false;
		}

		/// <summary>
		/// Checks the stored key again against the current exam; with no key stored, the reasons a
		/// tried key file was refused for are kept.
		/// </summary>
		public static void RefreshKey()
		{
			var container = Events.GetSymmetricKeyContainer();
			if (container == null || container.Status == KeyLoadStatus.NotLoad)
			{
				if (_keyFileName == null)
				{
					Errors.Clear();
					Errors.Add(EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.Warning_KeyNotLoaded));
				}
				return;
			}

			Errors.Clear();
			var metadata = GetContainerMetadata();
			if (metadata != null)
			{
				Errors.AddRange(Validate(metadata));
			}
		}

		public static void ClearKey()
		{
			Errors.Clear();
			_keyFileName = null;
			_lastMetadata = null;
			Events.SaveSymmetricKeyContainer(null);
		}

		public static IEnumerable<EvvetiaValidatorMessage> GetErrors()
		{
			return Errors.ToArray();
		}

		public static string GetKeyFileName()
		{
			return Events.GetSymmetricKeyContainer()?.Status > KeyLoadStatus.NotLoad
				? Events.GetSymmetricKeyFileName() ?? _keyFileName
				: _keyFileName ?? Events.GetSymmetricKeyFileName();
		}

		/// <summary>The loaded key file, or null when none (or a password key) is loaded.</summary>
		public static KeyExchangeMetadata GetContainerMetadata()
		{
			var container = Events.GetSymmetricKeyContainer();
			if (container == null || container.Status != KeyLoadStatus.SecretKeyFound)
			{
				return null;
			}

			return TryDeserialize<KeyExchangeMetadata>(container.SymmetricKey);
		}

		/// <summary>Metadata of the last key file read, loaded or refused.</summary>
		internal static KeyExchangeMetadata GetLastMetadata()
		{
			return GetContainerMetadata() ?? _lastMetadata;
		}

		public static byte[] GetPasswordKey()
		{
			return Events.GetSymmetricKeyContainer()?.KeyPassword;
		}

		/// <summary>
		/// Participant count the key file gives for the exam's subject and room; defaultValue when
		/// the key does not list it.
		/// </summary>
		public static int? GetMaxParticipantCount(int? defaultValue = null)
		{
			var exam = Events.GetExamInfo();
			var room = GetContainerMetadata()?.AuditoiesInfo?.FirstOrDefault(x =>
				exam != null && x.SubjectCode == exam.SubjectCode && x.AuditoryCode == exam.AuditoriumInfo?.AuditoriumCode);
			return room?.ParticipantCount ?? defaultValue;
		}

		private static IEnumerable<EvvetiaValidatorMessage> Validate(KeyExchangeMetadata metadata)
		{
			var exam = Events.GetExamInfo();
			if (exam?.AuditoriumInfo == null)
			{
				return Enumerable.Empty<EvvetiaValidatorMessage>();
			}

			var ai = exam.AuditoriumInfo;
			return AutofacBuilder.Get<IKeyFullPackageValidator>().ValidateKey(metadata, exam.ExamDateDate, ai.RegionCode,
				exam.SubjectCode, ai.StationCode, ai.AuditoriumCode, null).ToList();
		}

		private static T TryDeserialize<T>(byte[] content) where T : class
		{
			if (content == null || content.Length == 0)
			{
				return null;
			}

			try
			{
				return AutofacBuilder.Get<IBSerializer>().Deserialize<T>(content);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
