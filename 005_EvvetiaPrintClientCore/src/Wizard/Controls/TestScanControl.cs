/*
 * Raises OnTestScan with the scanner name stored by SetScanner when the test-scan button is
 * clicked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Evvetia.Print.Client.Core.Wizard.Controls
{
    public partial class TestScanControl : UserControl
    {
        private string _scannerName;

        [Bindable(true)]
        public event Action<string> OnTestScan;

        public TestScanControl()
        {
            InitializeComponent();
        }

        private void btnTestScan_Click(object sender, EventArgs e)
        {
            // Passes null if SetScanner has not been called yet.
            OnTestScan?.Invoke(_scannerName);
        }

        public void SetScanner(string scannerName)
        {
            _scannerName = scannerName;
        }
    }
}
