/*
 * Supplies defaults for configuration settings. Derived classes must provide Application, ExamType
 * and EncryptionType. ScanInAuditory, VoiceSubjectOnly and RevisionAllowed default to false, and
 * UseKey and UsePrintJournals default to true.
 */
using Evvetia.Common.Configurations;
using Scanner.Engine.Enums;
using Scanner.Engine.Interfaces;
using Scheduler.Core.Enums;

namespace Scanner.Engine.Services
{
    // Реализация базы для сервиса конфигурации

    public abstract class ConfigurationServiceBase: IConfigurationService
    {
        public abstract App Application { get; }

        public abstract ExamType ExamType { get; }

        public virtual bool ScanInAuditory(int region)
        {
            return false;
        }

        public virtual bool VoiceSubjectOnly => false;

        public abstract EncryptionType EncryptionType { get; }

        public virtual bool RevisionAllowed => false;

        public virtual bool UseKey => true;
        
        public virtual bool UsePrintJournals => true;
    }
}
