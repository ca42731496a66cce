/*
 * Supplies the fixed texts, colors and window titles of the print station, with OGE wording by
 * default and unified exam wording in the derived classes. The UI manager builds two of its
 * messages from the virtual ExamName, and the title class builds its title from the virtual
 * GetStationName, so each derived class overrides only those members and inherits the rest. The
 * registry key and the IsEge flag are also overridden per exam.
 */
using System.Drawing;
using System.Reflection;
using Evvetia.Common.Helper;
using Evvetia.Entities.Entity;
using Evvetia.Print.Client.Core.Core.Loggers;

namespace Evvetia.Print.Client.Core.Core.Common
{
	/// <summary>
	/// Texts and colors of the OGE station.
	/// </summary>
	public class OgeUIManager : IUIManager
	{
		/// <summary>
		/// Only NeededActivateKeyByToken and StationMessage use this; for EgeUIManager both read
		/// with ЕГЭ, e.g. StationMessage becomes «Станция печати ЭМ ЕГЭ».
		/// </summary>
		protected virtual string ExamName => "ОГЭ";

		public virtual bool IsEge => false;

		/// <summary>Registry key (HKLM\Software\...) of the issued variants record.</summary>
		public virtual string RegeditKey => "EvvetiaPrintOge";

		public string NeededActivateKeyByToken => $"Для печати ЭМ {ExamName} необходимо активировать ключ доступа к ЭМ с помощью токена члена ГЭК.";
		public string StationMessage => $"Станция печати ЭМ {ExamName}";

		/// <summary>
		/// With a null header each ?. part gives null, which interpolation prints as nothing, so
		/// the text becomes "(регион , предмет , дата экзамена )." instead of throwing.
		/// </summary>
		public string Get301ErrorMessage(string evvetiaNumber, EvvetiaHeader evvetiaHeader)
		{
			return $"Код ошибки 301. КИМ №{evvetiaNumber} не расшифрован (регион {evvetiaHeader?.Region}, предмет {evvetiaHeader?.SubjectCode}, дата экзамена {evvetiaHeader?.ExamDate:dd.MM.yyyy}).";
		}

		public string Get302ErrorMessage(string evvetiaNumber)
		{
			return $"Код ошибки 302. КИМ №{evvetiaNumber} не найден в ЭМ.";
		}

		public string Get306ErrorMessage(string evvetiaNumber)
		{
			return $"Код ошибки 306. Неправильный формат файла КИМ №{evvetiaNumber}.";
		}

		/// <summary>
		/// These texts are not virtual, so the unified exam station shows the same token wording.
		/// </summary>
		public string TokenFormMessageText => "Подключите токен члена ГЭК и нажмите «Обновить».";
		public string TokenAccessToEmMessage => "Для доступа к ЭМ требуется токен члена ГЭК.";
		public string TokenFormRefreshButtonText => "Обновить";
		public string TokenValidationValidMessage => "Токен члена ГЭК подключен.";
		public string TokenValidationWaitMessage => "Идет проверка токена члена ГЭК...";
		public string TokenValidationErrorMessage => "Токен члена ГЭК не найден.";
		public string TokenValidationDamagedMessage => "Токен члена ГЭК поврежден или заблокирован.";
		public string CheckTokenViewDescription => "Активация ключа доступа к ЭМ";
		public string CheckTokenViewParticipantCountOnSubject => "Количество участников экзамена в аудитории";
		public string CheckTokenDriverText => "Проверка драйвера токена";
		public string TokenDriverNotFound => "Драйвер токена не установлен.";
		public string CheckTokenText => "Проверить токен";
		public string SaveActTitleText => "Сохранение акта";
		public string SaveActText => "Сохраните акт технической готовности на флеш-накопитель.";
		public string SaveJournalText => "Сохраните журнал работы станции на флеш-накопитель.";
		public string ListeningForceRequestMsg => "Для печати ЭМ необходимо расшифровать файл аудирования. Продолжить без аудирования?";
		public string ListeningDefaultText => "Расшифруйте файл аудирования с помощью токена члена ГЭК.";
		public string ListeningTokenBtnDefaultText => "Расшифровать";
		public string ListeningTryAgainText => "Повторите попытку расшифровки.";
		public Color HeaderBackground => Color.FromArgb(84, 153, 188);
		public Color HeaderForeColor => Color.Beige;
		public string CantPrintText => "Печать ЭМ невозможна: ключ доступа к ЭМ не загружен или в нем нет доступных КИМ.";
	}

	/// <summary>
	/// Texts of the unified exam station.
	/// </summary>
	public class EgeUIManager : OgeUIManager
	{
		protected override string ExamName => "ЕГЭ";

		public override bool IsEge => true;

		public override string RegeditKey => "EvvetiaPrintEge";
	}

	/// <summary>
	/// Window title of the OGE station: station name, version and the exam chosen.
	/// </summary>
	public class OgeAppTitle : IAppTitle
	{
		public virtual string GetStationName()
		{
			return "Станция печати ЭМ ОГЭ";
		}

		/// <summary>
		/// With organizatorStep null or false nothing is appended; only true adds the organizer
		/// mark.
		/// </summary>
		public string GetTitle(bool? organizatorStep = null)
		{
			// GetEntryAssembly can return null when the process was not started from a managed
			// executable, so the executing assembly's version is used then.
			var version = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;
			var title = $"{GetStationName()} {version}";
			var exam = Events.GetExamInfo();
			if (exam != null)
			{
				// The exam is appended through its own ToString, after a dash.
				title += $" — {exam}";
			}

			return organizatorStep == true ? title + " (организатор)" : title;
		}
	}

	/// <summary>
	/// Window title of the unified exam station.
	/// </summary>
	public class EgeAppTitle : OgeAppTitle
	{
		/// <summary>
		/// GetTitle calls this virtually, so the unified exam station gets its own title without
		/// overriding GetTitle.
		/// </summary>
		public override string GetStationName()
		{
			return "Станция печати ЭМ ЕГЭ";
		}
	}
}
