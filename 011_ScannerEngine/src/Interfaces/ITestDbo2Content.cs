namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// Интерфейс тестовых файлов для проверки формата ДБО-2
    /// </summary>
    public interface ITestDbo2Content
    {
        /// <summary>
        /// Образец тестового обычного бланка
        /// </summary>
        byte[] NormalBlankTest { get; set; }

        /// <summary>
        /// Образец тестового бланка для ГИА-9 на китайском языке
        /// </summary>
        byte[] ChineBlankTest { get; set; }

        /// <summary>
        /// Образец обычного бланка
        /// </summary>
        byte[] NormalBlank { get; set; }

        /// <summary>
        /// Образец бланка для ГИА-9 на китайском языке
        /// </summary>
        byte[] ChineBlank { get; set; }

        /// <summary>
        /// Образец обычного бланка на спецохраннике
        /// </summary>
        byte[] ApprobationNormalBlank { get; set; }

        /// <summary>
        /// Образец бланка для ГИА-9 на китайском языке на спецохраннике
        /// </summary>
        byte[] ApprobationChineBlank { get; set; }
    }
}
