/*
 * Runs a wizard step that loads an access key from a file, either directly or through a password
 * check. It shows the key status and errors, takes a room number on reserve stations, and shows
 * the chosen printer with a test-print button. A direct load goes through btn_KeyUpload_Click,
 * then IsFullPackageOk, then Upload, which stores the key in AppConfigContainer.
 * RefreshKeyUploadStatus, ValidateForm and RefreshEnableAuditoriumCode all read the key state back
 * from there. Work started in the background reaches the controls through DoInvoke, and the
 * password check, room changes and test print are raised as events for handlers outside this
 * class.
 */
namespace Evvetia.Print.Client.Core.Wizard.View
{
    using Files.Core;
    using Evvetia.Common.AutofacImpl;
    using Evvetia.Common.Controls;
    using Evvetia.Common.Extensions;
    using Evvetia.Common.MVP.Wizard;
    using Evvetia.Crypto.Interfaces;
    using Evvetia.Print.Client.Core.Common;
    using Evvetia.Print.Client.Core.Core.Common;
    using Evvetia.Print.Client.Core.Services;
    using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
    using Evvetia.Print.Datasource.Data;
    using Evvetia.ValidationMessage;
    using Evvetia.ValidationMessage.Enums;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Evvetia.Common.WMI;
    using Evvetia.Print.Client.Core.Core;
    using Evvetia.Print.Client.Core.Core.Loggers;

    using Ookii.Dialogs.WinForms;

    public class KeyUploadView : WizardViewBase, IKeyUploadView
    {
        /// <summary>
        /// Used only by IsFullPackageOk, to read the metadata of the internet package for the
        /// current exam.
        /// </summary>
        private readonly IFullPackageManager _fullPackageManager;

        private IContainer components;
        private Panel panel11;
        private Panel pnl_KeyUpload;
        private Label label7;
        private Button btn_KeyUpload;
        private VistaOpenFileDialog openFileDialog;
        private Label label1;
        private LinkLabel linkLabel1;
        private FlowLayoutPanel _flpMain;
        private Panel pnlAuditorium;
        private Label lblAuditoriumText;
        private NumericTextBox tb_AuditoriumCode;
        private Panel pnlPrinterNotFound;
        private Panel pnlCheckPrinter;
        private Label label4;
        private Label label8;
        private Label lblPrinterNameNotFound;
        private Label label6;
        private Label lblPrinterNameFound;
        private Panel pnlCheckPrinter2;
        private Label lblPrintDate;
        private Label label5;
        private Button btnCheckPrinter;

        /// <summary>
        /// Gets the key file bytes and path on the password route. A non-null returned message is
        /// shown as a load failure, and null is treated as success.
        /// </summary>
        public event Func<byte[], string, EvvetiaValidatorMessage> OnCheckPassword;

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event Action<int> OnAuditoriumCodeChanged = b => { };
        public event Action OnTestPrint = () => { };

        public KeyUploadView(IFullPackageManager fullPackageManager)
        {
            _fullPackageManager = fullPackageManager;
            InitializeComponent();
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failing check returns false: key loaded, then
        /// the different-region confirmation, then a room code above zero. For example, with a key
        /// loaded and GetAuditoriumCode returning 0, msg holds only the room message, which is
        /// shown when showMessages is true, and the result is false.
        /// </summary>
        public override bool ValidateForm(bool showMessages)
        {
            var msg = new StringBuilder();

            if (AppConfigContainer.IsKeyToDecryptEvvetiaLoad() == KeyLoadStatus.None)
            {
                msg.Append("Необходимо загрузить ключ доступа к ЭМ\n");
            }

            if (msg.Length > 0)
            {
                msg.Insert(0, "Не все действия выполнены:\n\n");
                if (showMessages)
                {
                    MessageBox.Show(this, msg.ToString(), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return false;
            }

            if (AppConfigContainer.GetErrors().Any(x => x.MessageType == ValidatorMessageTypes.Warning_DifferentRegion))
            {
                // The question is asked only when showMessages is true. With false, as
                // RefreshKeyUploadStatus passes, a region warning does not fail validation.
                if (showMessages && MessageBox.Show("Использовать ключ доступа другого региона?", "Ключ доступа к ЭМ предназначен для другого региона", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return false;
                }
            }

            // msg is empty at this point because the key check above returned whenever it added
            // text.
            if (GetAuditoriumCode() <= 0)
            {
                msg.Append("Необходимо указать № аудитории\n");
                if (showMessages)
                {
                    MessageBox.Show(this, msg.ToString(), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// A non-reserve room takes its code from the exam info, and a reserve room takes whatever
        /// is typed in tb_AuditoriumCode. Missing exam or room info yields 0, which ValidateForm
        /// rejects as no room given.
        /// </summary>
        public int GetAuditoriumCode()
        {
            var examInfo = Core.Loggers.Events.GetExamInfo();
            if (examInfo != null && examInfo.AuditoriumInfo != null)
            {
                if (!examInfo.AuditoriumInfo.IsReserve)
                {
                    return examInfo.AuditoriumInfo.AuditoriumCode;
                }

                return this.tb_AuditoriumCode.Value;
            }

            return 0;
        }

        /// <summary>
        /// The dialog is prepared and shown first, and nothing happens if it is cancelled. After OK
        /// the button is disabled and the check and upload run through Processor.RunProcess.
        /// </summary>
        private void btn_KeyUpload_Click(object sender, EventArgs e)
        {
            Logger.Info("Начало загрузки ключа " + WmiUtility.GetAccessMask());
            openFileDialog.PrepareToKeyLoad();
            Logger.Info("Получение списка дисков для загрузки ключа");
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                btn_KeyUpload.Enabled = false;
                Processor.RunProcess(() =>
                {
                    if (this.IsFullPackageOk())
                    {
                        var res = this.Upload(openFileDialog.FileName);
                        this.DoInvoke(() =>
                        {
                            // The button is re-enabled only when the upload failed. After a
                            // success it stays disabled until EndProcess turns it back on.
                            btn_KeyUpload.Enabled = !res;
                        });
                    }
                    else
                    {
                        // On a damaged package the process is ended on the UI thread and the
                        // button restored before the run is broken off.
                        this.DoInvoke(() =>
                        {
                            base.EndProcess();
                            btn_KeyUpload.Enabled = true;
                        });
                        Processor.BreakProcess();
                    }
                });
            }
        }

        /// <summary>
        /// Only when Events.IsInternet() is true does this read the package metadata; otherwise it
        /// returns true without any check. Null metadata replaces the status list with an error row
        /// and returns false. isLoadKey false adds the password wording to that message, for the
        /// linkLabel1_Click route.
        /// </summary>
        private bool IsFullPackageOk(bool isLoadKey = true)
        {
            if (Core.Loggers.Events.IsInternet())
            {
                this.DoInvoke(() =>
                {
                    _flpMain.Controls.Clear();
                    _flpMain.Controls.Add(UIUtility.CreateRowItem("Чтение интернет-пакета...", Color.Black, ImageType.Inprogress));
                });

                var exam = Core.Loggers.Events.GetCurrentExamInfo();
                var meta = _fullPackageManager.ReadFullPackageMetadata(_fullPackageManager.GetFullPackage(exam), false);
                if (meta == null)
                {
                    this.DoInvoke(() =>
                    {
                        _flpMain.Controls.Clear();
                        var keyLoad = isLoadKey ? "" : " по паролю";
                        _flpMain.Controls.Add(UIUtility.CreateRowItem($"Внимание! Невозможно выполнить загрузку ключа{keyLoad}, так как файл интернет-пакета поврежден. Перейдите на страницу технической подготовки и повторите загрузку интернет-пакета.", Color.Red, ImageType.Error));
                    });
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Shows a progress row, then calls SetKey with the file bytes inside a DoInvoke delegate.
        /// The delegate assigns the captured result, which is returned after the call.
        /// </summary>
        private bool Upload(string fileName)
        {
            Logger.Info($"Загрузка ключа по пути {fileName}");
            this.DoInvoke(() =>
            {
                _flpMain.Controls.Clear();
                _flpMain.Controls.Add(UIUtility.CreateRowItem("Загрузка ключа ...", Color.Black, ImageType.Inprogress));
            });
            var result = false;
            this.DoInvoke(() =>
            {
                Logger.Info("Начало перезаписи ключа");
                result = AppConfigContainer.SetKey(File.ReadAllBytes(fileName), fileName, true);
                if (result)
                {
                    Logger.LoggerState(this, $"AppConfigContainer.SetKey(File.ReadAllBytes({fileName}), {fileName})", true, "Ключа доступа к ЭМ загружен.");

                    // The DataEvvetia read cache is cleared so later reads pick up data under the new
                    // key.
                    AutofacBuilder.Get<IReactiveReadService<DataEvvetia>>().Clear();

                    // After a successful load the box takes the exam info's room code. The change
                    // event is raised only when that code differs from the current value.
                    var examInfo = Core.Loggers.Events.GetExamInfo();
                    if (examInfo != null && examInfo.AuditoriumInfo != null && this.tb_AuditoriumCode.Value != examInfo.AuditoriumInfo.AuditoriumCode)
                    {
                        this.tb_AuditoriumCode.Value = examInfo.AuditoriumInfo.AuditoriumCode;
                        this.OnAuditoriumCodeChanged(this.tb_AuditoriumCode.Value);
                    }
                }
                else
                {
                    Logger.LoggerState(this, $"AppConfigContainer.SetKey(File.ReadAllBytes({fileName}), {fileName})", false, "Ошибка загрузки ключа доступа к ЭМ.");
                }
            });

            // Runs after both success and failure, so the box's enabled state and caption follow
            // the key state SetKey left behind.
            this.RefreshEnableAuditoriumCode();

            return result;
        }

        /// <summary>
        /// Builds a status row whose icon comes from the check result through GetImageType.
        /// </summary>
        private Control CreateRowItem(string message, Color color, CheckRuleResult result)
        {
            var type = GetImageType(result);
            return UIUtility.CreateRowItem(message, color, type);
        }

        /// <summary>
        /// Starts from Error, so Undefined and any value not listed map to an error icon. Warning
        /// maps to Warning, Good to Ready and Info to NotReady.
        /// </summary>
        private static ImageType GetImageType(CheckRuleResult result)
        {
            var type = ImageType.Error;
            switch (result)
            {
                case CheckRuleResult.Undefined:
                    type = ImageType.Error;
                    break;
                case CheckRuleResult.Warning:
                    type = ImageType.Warning;
                    break;
                case CheckRuleResult.Good:
                    type = ImageType.Ready;
                    break;
                case CheckRuleResult.Info:
                    type = ImageType.NotReady;
                    break;
            }

            return type;
        }

        /// <summary>
        /// The room panel is shown only for a reserve room. The code is padded to four digits, so 7
        /// is shown as "0007".
        /// </summary>
        public void RefreshAuditorium(ExamInfo examInfo)
        {
            this.DoInvoke(() =>
            {
                if (examInfo != null && examInfo.AuditoriumInfo != null && examInfo.AuditoriumInfo.IsReserve)
                {
                    this.pnlAuditorium.Visible = true;
                    this.tb_AuditoriumCode.Text = examInfo.AuditoriumInfo.AuditoriumCode.ToString("0000");
                }
                else
                {
                    this.pnlAuditorium.Visible = false;
                }
            });
        }

        /// <summary>
        /// Reloads the key, then rebuilds the list with one status row chosen by KeyLoadStatus,
        /// followed by one red row per error. It ends by setting step completion from a silent
        /// ValidateForm run.
        /// </summary>
        public void RefreshKeyUploadStatus()
        {
            this.DoInvoke(() =>
            {
                AppConfigContainer.RefreshKey();
                _flpMain.Controls.Clear();
                var errors = AppConfigContainer.GetErrors().ToList();
                if (AppConfigContainer.IsKeyToDecryptEvvetiaLoad() == KeyLoadStatus.None)
                {
                    var metadata = string.Empty;
                    // Key metadata is appended to the not-loaded row only when some error other
                    // than key-not-loaded or key-expired is present.
                    if (errors.Any(x =>
                        x.MessageType != ValidatorMessageTypes.Warning_KeyNotLoaded
                        && x.MessageType != ValidatorMessageTypes.Information_KeyExpired))
                    {
                        metadata = UIUtility.GetMessageKeyMetadata(errors.Any(x => x.MessageType == ValidatorMessageTypes.Error_InvalidExamInfo));
                    }

                    _flpMain.Controls.Add(UIUtility.CreateRowItem(
                        $"Ключ доступа к ЭМ не загружен: {AppConfigContainer.GetKeyFileName()}{metadata}",
                        Color.Red,
                        ImageType.Error));
                }
                else if (AppConfigContainer.IsKeyToDecryptEvvetiaLoad() == KeyLoadStatus.Result)
                {
                    _flpMain.Controls.Add(UIUtility.CreateRowItem(
                        $"Ключ доступа к ЭМ загружен: {AppConfigContainer.GetKeyFileName()}.{UIUtility.GetMessageKeyMetadata(false)}",
                        Color.Black,
                        ImageType.Ready));

                }
                else if (AppConfigContainer.IsKeyToDecryptEvvetiaLoad() == KeyLoadStatus.ResultPassword)
                {
                    _flpMain.Controls.Add(UIUtility.CreateRowItem(
                        $"Ключ по паролю загружен: {AppConfigContainer.GetKeyFileName()}",
                        Color.Black,
                        ImageType.Ready));
                }

                foreach (var item in errors)
                {
                    _flpMain.Controls.Add(this.CreateRowItem(item.ToString(), Color.Red, item.CheckResult));
                }

                // false keeps message boxes from appearing during a refresh.
                this.SetStepCompleted(this.ValidateForm(false));
            });
        }

        public override void StartProcess()
        {
            base.StartProcess();
            btn_KeyUpload.Enabled = false;
        }

        /// <summary>
        /// Besides re-enabling the button, this rebuilds the status list, so any progress or error
        /// rows written during the run are replaced.
        /// </summary>
        public override void EndProcess()
        {
            base.EndProcess();
            btn_KeyUpload.Enabled = true;
            this.RefreshKeyUploadStatus();
        }

        public void SetPrintDateText(DateTime date)
        {
            this.DoInvoke(() =>
            {
                // The date is formatted as day.month.year followed by 24-hour time with seconds.
                this.lblPrintDate.Text = $"Отправлено на печать {date:dd.MM.yyyy HH:mm:ss}";
            });
        }

        public void SetKeyByPwdVisibility(bool visible)
        {
            this.linkLabel1.Visible = visible;
        }

        /// <summary>
        /// The password route uses a plain file dialog filtered to .dat files. After OK it clears
        /// the loaded key and the status list, and runs the package check with isLoadKey false on a
        /// pool thread. The file is then read and passed to OnCheckPassword on the UI thread. A
        /// returned message adds two rows, one with the file name and one with the message text.
        /// </summary>
        private void linkLabel1_Click(object sender, EventArgs e)
        {
            var fd = new OpenFileDialog();
            fd.DefaultExt = ".dat";
            fd.Filter = "Ключ доступа к ЭМ (.dat)|*.dat";
            if (fd.ShowDialog() == DialogResult.OK)
            {
                // The key is cleared before the package check, so a damaged package leaves no key
                // loaded. The EndProcess refresh then shows it as not loaded.
                AppConfigContainer.ClearKey();
                _flpMain.Controls.Clear();
                Task.Run(() =>
                {
                    if (this.IsFullPackageOk(false))
                    {
                        this.DoInvoke(() =>
                        {
                            var errorMsg = this.OnCheckPassword(fd.OpenFile().ReadFully(false), fd.FileName);
                            if (errorMsg != null)
                            {
                                _flpMain.Controls.Clear();
                                _flpMain.Controls.Add(
                                    this.CreateRowItem($"Ключ доступа к ЭМ не загружен: {Path.GetFileName(fd.FileName)}",
                                        Color.Red,
                                        errorMsg.CheckResult));
                                _flpMain.Controls.Add(this.CreateRowItem(errorMsg.ToString(), Color.Red, errorMsg.CheckResult));
                            }

                            this.RefreshEnableAuditoriumCode();
                        });
                    }
                    else
                    {
                        // On a damaged package, EndProcess re-enables the button and rebuilds the
                        // status list.
                        this.DoInvoke(this.EndProcess);
                    }
                });
            }
        }

        /// <summary>
        /// The room box is editable only after a password-based load. The caption switches between
        /// asking for a room number and saying the station takes the key's room.
        /// </summary>
        public void RefreshEnableAuditoriumCode()
        {
            this.DoInvoke(() =>
            {
                tb_AuditoriumCode.Enabled = AppConfigContainer.IsKeyToDecryptEvvetiaLoad() == KeyLoadStatus.ResultPassword;

                lblAuditoriumText.Text = AppConfigContainer.IsKeyToDecryptEvvetiaLoad() ==
                    KeyLoadStatus.ResultPassword
                    ? "Перед использованием резервной станции укажите № аудитории для выполнения печати:"
                    : "Данной резервной станции будет присвоен № аудитории, для которой был сформирован ключ:";
            });
        }

        /// <summary>
        /// Raised after focus leaves the box and validation succeeds, passing the value currently
        /// in the box.
        /// </summary>
        private void tb_AuditoriumCode_Validated(object sender, EventArgs e)
        {
            this.OnAuditoriumCodeChanged(this.tb_AuditoriumCode.Value);
        }

        private void btnCheckPrinter_Click(object sender, EventArgs e)
        {
            this.OnTestPrint();
        }

        /// <summary>
        /// Both name labels are always filled. Only the found pair of panels or only the not-found
        /// panel is visible, depending on existPrinter.
        /// </summary>
        public void RefreshPrinterSection(string printerName, bool existPrinter)
        {
            this.DoInvoke(() =>
            {
                this.lblPrinterNameFound.Text = $"{printerName} (найден)";
                this.lblPrinterNameNotFound.Text = $"{printerName} (не найден)";
                this.pnlCheckPrinter.Visible = existPrinter;
                this.pnlCheckPrinter2.Visible = existPrinter;
                this.pnlPrinterNotFound.Visible = !existPrinter;
            });
        }

        /// <summary>
        /// Disposes the container of designer components before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the view. Inside the outer panel, Top-docked children stack in reverse of their
        /// add order: the key-upload row, then the status list, the room panel and the printer
        /// panels. The reminder label fills the space left above the bottom test-print panel. The
        /// room box starts disabled, limited to four characters with pattern "0000".
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(KeyUploadView));
            this.panel11 = new Panel();
            this.label1 = new Label();
            this.pnlCheckPrinter2 = new Panel();
            this.btnCheckPrinter = new Button();
            this.lblPrintDate = new Label();
            this.label5 = new Label();
            this.pnlPrinterNotFound = new Panel();
            this.label8 = new Label();
            this.lblPrinterNameNotFound = new Label();
            this.label6 = new Label();
            this.pnlCheckPrinter = new Panel();
            this.lblPrinterNameFound = new Label();
            this.label4 = new Label();
            this.pnlAuditorium = new Panel();
            this.tb_AuditoriumCode = new NumericTextBox();
            this.lblAuditoriumText = new Label();
            this._flpMain = new FlowLayoutPanel();
            this.pnl_KeyUpload = new Panel();
            this.linkLabel1 = new LinkLabel();
            this.label7 = new Label();
            this.btn_KeyUpload = new Button();
            this.openFileDialog = new VistaOpenFileDialog();
            this.panel11.SuspendLayout();
            this.pnlCheckPrinter2.SuspendLayout();
            this.pnlPrinterNotFound.SuspendLayout();
            this.pnlCheckPrinter.SuspendLayout();
            this.pnlAuditorium.SuspendLayout();
            this.pnl_KeyUpload.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel11
            // 
            this.panel11.BackColor = Color.Transparent;
            this.panel11.BorderStyle = BorderStyle.FixedSingle;
            this.panel11.Controls.Add(this.label1);
            this.panel11.Controls.Add(this.pnlCheckPrinter2);
            this.panel11.Controls.Add(this.pnlPrinterNotFound);
            this.panel11.Controls.Add(this.pnlCheckPrinter);
            this.panel11.Controls.Add(this.pnlAuditorium);
            this.panel11.Controls.Add(this._flpMain);
            this.panel11.Controls.Add(this.pnl_KeyUpload);
            this.panel11.Dock = DockStyle.Fill;
            this.panel11.Location = new Point(0, 0);
            this.panel11.Name = "panel11";
            this.panel11.Padding = new Padding(12, 11, 12, 11);
            this.panel11.Size = new Size(1100, 612);
            this.panel11.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.Dock = DockStyle.Fill;
            this.label1.Font = new Font("Tahoma", 24F, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.label1.ForeColor = Color.Red;
            this.label1.Location = new Point(12, 206);
            this.label1.Name = "label1";
            this.label1.Size = new Size(1074, 293);
            this.label1.TabIndex = 9;
            this.label1.Text = "Не забудьте включить принтер\r\n\r\nи выполнить проверку печати до начала экзамена";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // pnlCheckPrinter2
            // 
            this.pnlCheckPrinter2.Controls.Add(this.btnCheckPrinter);
            this.pnlCheckPrinter2.Controls.Add(this.lblPrintDate);
            this.pnlCheckPrinter2.Controls.Add(this.label5);
            this.pnlCheckPrinter2.Dock = DockStyle.Bottom;
            this.pnlCheckPrinter2.Location = new Point(12, 499);
            this.pnlCheckPrinter2.Name = "pnlCheckPrinter2";
            this.pnlCheckPrinter2.Size = new Size(1074, 100);
            this.pnlCheckPrinter2.TabIndex = 17;
            // 
            // btnCheckPrinter
            // 
            this.btnCheckPrinter.BackColor = Color.FromArgb(192, 255, 192);
            this.btnCheckPrinter.DialogResult = DialogResult.OK;
            this.btnCheckPrinter.Font = new Font("Tahoma", 16F, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.btnCheckPrinter.Location = new Point(7, 7);
            this.btnCheckPrinter.Name = "btnCheckPrinter";
            this.btnCheckPrinter.Padding = new Padding(5, 0, 5, 0);
            this.btnCheckPrinter.Size = new Size(227, 38);
            this.btnCheckPrinter.TabIndex = 25;
            this.btnCheckPrinter.Text = "Проверить принтер";
            this.btnCheckPrinter.UseVisualStyleBackColor = false;
            this.btnCheckPrinter.Click += new EventHandler(this.btnCheckPrinter_Click);
            // 
            // lblPrintDate
            // 
            this.lblPrintDate.AutoSize = true;
            this.lblPrintDate.Location = new Point(256, 23);
            this.lblPrintDate.Name = "lblPrintDate";
            this.lblPrintDate.Size = new Size(163, 14);
            this.lblPrintDate.TabIndex = 20;
            this.lblPrintDate.Text = "                                       ";
            // 
            // label5
            // 
            this.label5.Location = new Point(4, 48);
            this.label5.Name = "label5";
            this.label5.Size = new Size(565, 54);
            this.label5.TabIndex = 18;
            this.label5.Text = resources.GetString("label5.Text");
            // 
            // pnlPrinterNotFound
            // 
            this.pnlPrinterNotFound.Controls.Add(this.label8);
            this.pnlPrinterNotFound.Controls.Add(this.lblPrinterNameNotFound);
            this.pnlPrinterNotFound.Controls.Add(this.label6);
            this.pnlPrinterNotFound.Dock = DockStyle.Top;
            this.pnlPrinterNotFound.Location = new Point(12, 156);
            this.pnlPrinterNotFound.Name = "pnlPrinterNotFound";
            this.pnlPrinterNotFound.Size = new Size(1074, 50);
            this.pnlPrinterNotFound.TabIndex = 16;
            this.pnlPrinterNotFound.Visible = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(4, 28);
            this.label8.Name = "label8";
            this.label8.Size = new Size(810, 14);
            this.label8.TabIndex = 18;
            this.label8.Text = "Если указанный принтер не найден или не подключен к станции. вернитесь на этап технической подготовки и выберите другой принтер.";
            // 
            // lblPrinterNameNotFound
            // 
            this.lblPrinterNameNotFound.AutoSize = true;
            this.lblPrinterNameNotFound.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, 204);
            this.lblPrinterNameNotFound.Location = new Point(189, 7);
            this.lblPrinterNameNotFound.Name = "lblPrinterNameNotFound";
            this.lblPrinterNameNotFound.Size = new Size(0, 14);
            this.lblPrinterNameNotFound.TabIndex = 17;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(4, 7);
            this.label6.Name = "label6";
            this.label6.Size = new Size(174, 14);
            this.label6.TabIndex = 14;
            this.label6.Text = "Для печати выбран принтер:";
            // 
            // pnlCheckPrinter
            // 
            this.pnlCheckPrinter.Controls.Add(this.lblPrinterNameFound);
            this.pnlCheckPrinter.Controls.Add(this.label4);
            this.pnlCheckPrinter.Dock = DockStyle.Top;
            this.pnlCheckPrinter.Location = new Point(12, 130);
            this.pnlCheckPrinter.Name = "pnlCheckPrinter";
            this.pnlCheckPrinter.Size = new Size(1074, 26);
            this.pnlCheckPrinter.TabIndex = 15;
            // 
            // lblPrinterNameFound
            // 
            this.lblPrinterNameFound.AutoSize = true;
            this.lblPrinterNameFound.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, 204);
            this.lblPrinterNameFound.Location = new Point(189, 7);
            this.lblPrinterNameFound.Name = "lblPrinterNameFound";
            this.lblPrinterNameFound.Size = new Size(0, 14);
            this.lblPrinterNameFound.TabIndex = 16;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(4, 7);
            this.label4.Name = "label4";
            this.label4.Size = new Size(174, 14);
            this.label4.TabIndex = 11;
            this.label4.Text = "Для печати выбран принтер:";
            // 
            // pnlAuditorium
            // 
            this.pnlAuditorium.Controls.Add(this.tb_AuditoriumCode);
            this.pnlAuditorium.Controls.Add(this.lblAuditoriumText);
            this.pnlAuditorium.Dock = DockStyle.Top;
            this.pnlAuditorium.Location = new Point(12, 96);
            this.pnlAuditorium.Name = "pnlAuditorium";
            this.pnlAuditorium.Size = new Size(1074, 34);
            this.pnlAuditorium.TabIndex = 13;
            // 
            // tb_AuditoriumCode
            // 
            this.tb_AuditoriumCode.Enabled = false;
            this.tb_AuditoriumCode.Location = new Point(574, 8);
            this.tb_AuditoriumCode.MaxLength = 4;
            this.tb_AuditoriumCode.MaxValue = 0;
            this.tb_AuditoriumCode.Name = "tb_AuditoriumCode";
            this.tb_AuditoriumCode.NullValue = null;
            this.tb_AuditoriumCode.Pattern = "0000";
            this.tb_AuditoriumCode.Size = new Size(41, 22);
            this.tb_AuditoriumCode.TabIndex = 13;
            this.tb_AuditoriumCode.TextAlign = HorizontalAlignment.Right;
            this.tb_AuditoriumCode.Value = 0;
            this.tb_AuditoriumCode.Validated += new EventHandler(this.tb_AuditoriumCode_Validated);
            // 
            // lblAuditoriumText
            // 
            this.lblAuditoriumText.AutoSize = true;
            this.lblAuditoriumText.Location = new Point(4, 11);
            this.lblAuditoriumText.Name = "lblAuditoriumText";
            this.lblAuditoriumText.Size = new Size(565, 14);
            this.lblAuditoriumText.TabIndex = 11;
            this.lblAuditoriumText.Text = "Данной резервной станции будет присвоен № аудитории, для которой был сформирован ключ:";
            // 
            // _flpMain
            // 
            this._flpMain.AutoSize = true;
            this._flpMain.BackColor = Color.White;
            this._flpMain.BorderStyle = BorderStyle.FixedSingle;
            this._flpMain.Dock = DockStyle.Top;
            this._flpMain.FlowDirection = FlowDirection.TopDown;
            this._flpMain.Location = new Point(12, 51);
            this._flpMain.MinimumSize = new Size(2, 45);
            this._flpMain.Name = "_flpMain";
            this._flpMain.Size = new Size(1074, 45);
            this._flpMain.TabIndex = 10;
            this._flpMain.WrapContents = false;
            // 
            // pnl_KeyUpload
            // 
            this.pnl_KeyUpload.Controls.Add(this.linkLabel1);
            this.pnl_KeyUpload.Controls.Add(this.label7);
            this.pnl_KeyUpload.Controls.Add(this.btn_KeyUpload);
            this.pnl_KeyUpload.Dock = DockStyle.Top;
            this.pnl_KeyUpload.Location = new Point(12, 11);
            this.pnl_KeyUpload.Name = "pnl_KeyUpload";
            this.pnl_KeyUpload.Size = new Size(1074, 40);
            this.pnl_KeyUpload.TabIndex = 0;
            // 
            // linkLabel1
            // 
            this.linkLabel1.Dock = DockStyle.Right;
            this.linkLabel1.Location = new Point(898, 0);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new Size(176, 40);
            this.linkLabel1.TabIndex = 11;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Загрузить ключ по паролю";
            this.linkLabel1.TextAlign = ContentAlignment.MiddleRight;
            this.linkLabel1.Click += new EventHandler(this.linkLabel1_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.label7.Location = new Point(0, 12);
            this.label7.Name = "label7";
            this.label7.Size = new Size(177, 14);
            this.label7.TabIndex = 9;
            this.label7.Text = "Загрузить ключ доступа к ЭМ:";
            // 
            // btn_KeyUpload
            // 
            this.btn_KeyUpload.BackColor = SystemColors.Control;
            this.btn_KeyUpload.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.btn_KeyUpload.Location = new Point(188, 4);
            this.btn_KeyUpload.Margin = new Padding(3, 3, 3, 5);
            this.btn_KeyUpload.Name = "btn_KeyUpload";
            this.btn_KeyUpload.Padding = new Padding(0, 0, 6, 0);
            this.btn_KeyUpload.Size = new Size(128, 30);
            this.btn_KeyUpload.TabIndex = 8;
            this.btn_KeyUpload.Text = "Выбрать файл";
            this.btn_KeyUpload.UseVisualStyleBackColor = false;
            this.btn_KeyUpload.Click += new EventHandler(this.btn_KeyUpload_Click);
            // 
            // KeyUploadView
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.panel11);
            this.DoubleBuffered = true;
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.Name = "KeyUploadView";
            this.Size = new Size(1100, 612);
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.pnlCheckPrinter2.ResumeLayout(false);
            this.pnlCheckPrinter2.PerformLayout();
            this.pnlPrinterNotFound.ResumeLayout(false);
            this.pnlPrinterNotFound.PerformLayout();
            this.pnlCheckPrinter.ResumeLayout(false);
            this.pnlCheckPrinter.PerformLayout();
            this.pnlAuditorium.ResumeLayout(false);
            this.pnlAuditorium.PerformLayout();
            this.pnl_KeyUpload.ResumeLayout(false);
            this.pnl_KeyUpload.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
