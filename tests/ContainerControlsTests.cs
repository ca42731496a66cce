/*
 * Tests the extender components that bind a WinForms control to an exam technology. At run time, a
 * control marked for the other technology stays hidden or disabled even when code later turns it
 * back on. A control marked None is left alone. In design mode, the extender only records the
 * choice.
 */
using System.Windows.Forms;
using Clients.Common.ContainerControls;
using Evvetia.Common.Configurations;
using Evvetia.Common.MVP.Wizard;
using Xunit;

namespace Tests
{
	// ConfigurationService and DesignTimeHelper are static: these tests run one after another.
	[Collection("Static configuration")]
	public class ContainerControlsTests
	{
		/// <summary>
		/// Turns design mode off and installs a configuration whose UiType is the technology the
		/// extenders compare against.
		/// </summary>
		private static void RunAs(UiTechnology technology)
		{
			DesignTimeHelper.IsInDesignMode = false;
			ConfigurationService.ConfigurationItem = new ConfigurationItem { EncryptionType = EncryptionType.Rsa, UiType = technology, ExamType = Scheduler.Core.Enums.ExamType.Oge };
		}

		// Needs an X display (xvfb-run) for the controls.
		[Fact]
		public void ExtenderHidesControlsOfTheOtherTechnology()
		{
			RunAs(UiTechnology.Oge);
			var extender = new ExtendControlsOgeEge();
			var ege = new Button { Visible = true };
			var oge = new Button { Visible = true };
			var hiddenEge = new Button { Visible = false };
			extender.SetTechnology(ege, UiTechnology.Ege);
			extender.SetTechnology(oge, UiTechnology.Oge);
			extender.SetTechnology(hiddenEge, UiTechnology.Ege);

			// Turned on after registration on purpose: the assertions expect the extender to keep
			// Ege controls hidden under Oge, including one that started hidden.
			hiddenEge.Visible = true;

			Assert.False(ege.Visible);
			Assert.True(oge.Visible);
			Assert.False(hiddenEge.Visible);
		}

		[Fact]
		public void EnableExtenderKeepsControlsOfTheOtherTechnologyDisabled()
		{
			RunAs(UiTechnology.Ege);
			var extender = new ExtendControlsEnableOgeEge();
			var oge = new Button();
			var none = new Button();
			extender.SetTechnology(oge, UiTechnology.Oge);
			extender.SetTechnology(none, UiTechnology.None);

			// Enabled after registration; under Ege, the Oge button must stay disabled, while the
			// None button keeps its default enabled state.
			oge.Enabled = true;

			Assert.False(oge.Enabled);
			Assert.True(none.Enabled);
		}

		// The designer writes into InitializeComponent only what GetTechnology returns.
		[Fact]
		public void EnableExtenderKeepsTheDesignerChoice()
		{
			var extender = new ExtendControlsEnableOgeEge();
			var button = new Button();
			// The flag is static, so it is reset in finally to keep it from leaking into later
			// tests.
			DesignTimeHelper.IsInDesignMode = true;
			try
			{
				extender.SetTechnology(button, UiTechnology.Oge);
			}
			finally
			{
				DesignTimeHelper.IsInDesignMode = false;
			}

			Assert.Equal(UiTechnology.Oge, extender.GetTechnology(button));
			Assert.True(button.Enabled);
		}
	}
}
