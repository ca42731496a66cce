/*
 * Tracks an exam's preparation checklist as nullable flags plus the scanner name and certificate
 * identifiers, most stored through the base class's GetValue and SetValue. ScannerSelected is
 * derived from ScannerName instead of stored, and ExamCheckListWithCalibration declares its own
 * ScannerCalibrationCompleted.
 */
using System;
using System.Linq.Expressions;
using UI.Helpers;

namespace Scanner.Engine.Dto
{
    /// <summary>
    /// Its ScannerCalibrationCompleted hides the base property with a separate auto-property. Code
    /// typed as this class reads and writes that one, while code typed as ExamCheckList reaches the
    /// base value, and nothing here keeps the two in step.
    /// </summary>
    public class ExamCheckListWithCalibration : ExamCheckList
    {
        public bool? ScannerCalibrationCompleted { get; set; }
    }
    
    public class ExamCheckList : PropertyChangedNotification
    {
        /// <summary>
        /// Plain property, so changing it does not pass through SetValue.
        /// </summary>
        public Guid ExamId { get; set; }

        public bool? SystemDateTimeChecked
        {
            get => GetValue(() => SystemDateTimeChecked);
            set => SetValue(() => SystemDateTimeChecked, value);
        }
        
        public string ScannerName
        {
            get => GetValue(() => ScannerName);
            // ScannerSelected has no setter of its own, so this setter announces it after storing
            // the new name; otherwise listeners would not learn that it changed.
            set
            {
                SetValue(() => ScannerName, value);
                NotifyPropertyChanged(() => ScannerSelected);
            }
        }

        public bool? ScannerCalibrationCompleted
        {
            get => GetValue(() => ScannerCalibrationCompleted);
            set => SetValue(() => ScannerCalibrationCompleted, value);
        }
        
        public bool? TestScanCompleted
        {
            get => GetValue(() => TestScanCompleted);
            set => SetValue(() => TestScanCompleted, value);
        }
        
        public bool? CertificatePackageLoaded
        {
            get => GetValue(() => CertificatePackageLoaded);
            set => SetValue(() => CertificatePackageLoaded, value);
        }

        public bool? TokenChecked
        {
            get => GetValue(() => TokenChecked);
            set => SetValue(() => TokenChecked, value);
        }
        
        public bool? ProtocolSaved
        {
            get => GetValue(() => ProtocolSaved);
            set => SetValue(() => ProtocolSaved, value);
        }

        /// <summary>
        /// Never false: a non-empty name gives true, while null or "" give null.
        /// </summary>
        public bool? ScannerSelected => !string.IsNullOrEmpty(ScannerName) ? true : (bool?) null;

        /// <summary>
        /// Регистрационный номер сертификата
        /// </summary>
        public string RegNumber
        {
            get => GetValue(() => RegNumber);
            set => SetValue(() => RegNumber, value);
        }

        /// <summary>
        /// серийный номер
        /// </summary>
        public string SerialNumber
        {
            get => GetValue(() => SerialNumber);
            set => SetValue(() => SerialNumber, value);
        }

        /// <summary>
        /// Отпечаток
        /// </summary>
        public string Thumbprint
        {
            get => GetValue(() => Thumbprint);
            set => SetValue(() => Thumbprint, value);
        }
    }
}
