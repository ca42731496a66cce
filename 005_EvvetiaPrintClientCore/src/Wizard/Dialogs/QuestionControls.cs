using System.Drawing;
using System.Windows.Forms;

namespace Evvetia.Print.Client.Core.Wizard.Dialogs
{
	/// <summary>
	/// A message with commands, shown in a form built around it; a command closes the form with its
	/// result.
	/// </summary>
	public class QuestionControl : UserControl
	{
		private readonly FlowLayoutPanel _buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };

		protected QuestionControl(string message)
		{
			Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, Padding = new Padding(10) });
			Controls.Add(_buttons);
			Size = new Size(500, 150);
		}

		protected Button AddButton(string text, DialogResult result)
		{
			var button = new Button { Text = text, AutoSize = true, DialogResult = result };
			button.Click += (s, e) =>
			{
				var form = FindForm();
				if (form != null)
				{
					form.DialogResult = result;
					form.Close();
				}
			};
			_buttons.Controls.Add(button);
			return button;
		}
	}

	/// <summary>Confirms completing the exam after listening.</summary>
	public class SettingsQuestionControl : QuestionControl
	{
		public Button btn_OK;

		public SettingsQuestionControl()
			: base("Завершить экзамен? После завершения воспроизведение аудиозаписи будет недоступно.")
		{
			AddButton("Отмена", DialogResult.Cancel);
			btn_OK = AddButton("Завершить", DialogResult.OK);
		}
	}

	/// <summary>
	/// The disc does not hold the variant: retry the reading (Retry), skip the variant, stop printing or
	/// cancel. Without a variant (no variants left on the disc) there is nothing to skip and «Повторить»
	/// reads the disc again (OK).
	/// </summary>
	public class CheckEvvetiaOnCdControl : QuestionControl
	{
		public CheckEvvetiaOnCdControl(string evvetiaName)
			: base(evvetiaName == null
				? "ЭМ не найдены на носителе. Вставьте носитель с ЭМ и повторите чтение."
				: $"КИМ №{evvetiaName} не найден на носителе. Вставьте носитель с ЭМ и повторите чтение.")
		{
			AddButton("Отмена", DialogResult.Cancel);
			AddButton("Прервать печать", DialogResult.Abort);
			if (evvetiaName != null)
				AddButton("Пропустить", DialogResult.Ignore);
			AddButton("Повторить", evvetiaName == null ? DialogResult.OK : DialogResult.Retry);
		}
	}

	/// <summary>
	/// The token password must be entered again: retry, or Abort to exit the application.
	/// </summary>
	public class TokenPasswordAlert : QuestionControl
	{
		public TokenPasswordAlert()
			: base("Требуется повторный ввод пароля к токену члена ГЭК. Переподключите токен и повторите печать или завершите работу станции.")
		{
			AddButton("Выйти из приложения", DialogResult.Abort);
			AddButton("Повторить", DialogResult.Retry);
		}
	}
}
