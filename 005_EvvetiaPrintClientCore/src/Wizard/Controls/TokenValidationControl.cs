/*
 * Reports whether the GEK member's token answers. UpdateConnectToken asks the crypto service,
 * resolved from the Autofac container, for a certificate. It then sets the image, the message and
 * TokenImageType, and raises TokenValidated or TokenError. Texts come from an optional
 * ICheckTokenUiManager, but a message set by SetDefaultTokenMessage takes precedence in Setup and
 * comes back on success.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Extensions;
using Evvetia.Crypto.Interfaces;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Datasource.Data;

namespace Evvetia.Print.Client.Core.Wizard.Controls
{
	/// <summary>
	/// Shows whether the GEK member's token is connected: its certificate is read through the
	/// crypto service; <see cref="TokenImageType"/> is Dev when the token is found.
	/// </summary>
	public class TokenValidationControl : UserControl, ITokenValidateControl
	{
		private readonly PictureBox _picture = new PictureBox();
		private readonly Label _message = new Label();
		private string _defaultMessage;

		public Button btn_RefreshToken = new Button();

		public event Action TokenValidated;
		public event Action TokenError;
		public event Action RefreshTokenClick;

		public TokenValidationControl()
		{
			var layout = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 3, RowCount = 1 };
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			_picture.Size = new Size(32, 32);
			_picture.SizeMode = PictureBoxSizeMode.Zoom;
			_message.AutoSize = true;
			_message.Anchor = AnchorStyles.Left;
			btn_RefreshToken.AutoSize = true;
			btn_RefreshToken.Text = "Проверить токен";
			// Subscribers to RefreshTokenClick run before the check starts, so TokenImageType
			// still holds the result of the previous check.
			btn_RefreshToken.Click += (s, e) =>
			{
				RefreshTokenClick?.Invoke();
				UpdateConnectToken();
			};
			layout.Controls.Add(_picture, 0, 0);
			layout.Controls.Add(_message, 1, 0);
			layout.Controls.Add(btn_RefreshToken, 2, 0);
			Controls.Add(layout);
		}

		public ImageType TokenImageType { get; private set; } = ImageType.None;

		public bool WithoutKey { get; set; }

		public void SetDefaultTokenMessage(string defaultMsg)
		{
			_defaultMessage = defaultMsg;
			_message.Text = defaultMsg;
		}

		/// <summary>Shows the initial state; a token is not checked until asked.</summary>
		public void Setup(TokenErrorType type)
		{
			TokenImageType = ImageType.None;
			_picture.Image = null;
			// If SetDefaultTokenMessage was never called, the manager's default text is used; if
			// there is no manager either, the label becomes empty.
			_message.Text = _defaultMessage ?? UiManager?.DefaultMessage;
			if (UiManager != null)
				btn_RefreshToken.Text = UiManager.ValidateBtnText;
		}

		public void UpdateConnectToken()
		{
			this.DoInvoke(() => _message.Text = UiManager?.AwaitMessage);
			bool found;
			try
			{
				// Any exception, whether from resolving the service or from reading the
				// certificate, counts as no token: it is logged and the error state is shown.
				found = AutofacBuilder.Get<ICryptoService>().GetCertificate() != null;
			}
			catch (Exception ex)
			{
				AutofacBuilder.Get<Evvetia.Common.Infrastructure.ILogger>().Error(ex, true);
				found = false;
			}

			this.DoInvoke(() =>
			{
				// Success stores Dev but draws the Good image; failure stores and draws Error.
				TokenImageType = found ? ImageType.Dev : ImageType.Error;
				_picture.Image = UIUtility.GetImage(found ? ImageType.Good : ImageType.Error);
				_message.Text = found ? _defaultMessage : UiManager?.ErrorMessage;
			});
			// Each check raises exactly one of the two events, after the DoInvoke call that
			// updates the display.
			if (found)
				TokenValidated?.Invoke();
			else
				TokenError?.Invoke();
		}

		private static ICheckTokenUiManager UiManager
		{
			get
			{
				try
				{
					// Each access resolves the manager again. A failed resolution yields null,
					// which is why every use above is null-conditional.
					return AutofacBuilder.Get<ICheckTokenUiManager>();
				}
				catch (Exception)
				{
					return null;
				}
			}
		}
	}
}
