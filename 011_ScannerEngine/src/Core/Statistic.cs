namespace Scanner.Engine.Core
{
    /// <summary>
    /// Перечисление всех возможных для отображения статистик
    /// </summary>
    public enum Statistic
    {
        #region Нулевой

        /// <summary>
        /// Отсутствует какая-либо статистика
        /// </summary>
        None,

        #endregion

        /// <summary>
        /// Все отсканированные изображения, включая неопознанные
        /// </summary>
        All,

        #region Пустой РЦОИ

        /// <summary>
        /// Бланки регистрации
        /// </summary>
        Registration,

        #endregion

        #region ППЭ

        /// <summary>
        /// Ответы 1
        /// </summary>
        Answer1,

        /// <summary>
        /// Ответы 2
        /// </summary>
        Answer2,

        /// <summary>
        /// Ответы 2, шифровка 1
        /// </summary>
        Answer2Sh1,

        /// <summary>
        /// Ответы 2, шифровка 2
        /// </summary>
        Answer2Sh2,

        /// <summary>
        /// Дополнительные бланки
        /// </summary>
        Dop,

        /// <summary>
        /// Ведомости
        /// </summary>
        Vedomost,

        /// <summary>
        /// В редакции Бланки сочинения (письменного изложения)
        /// </summary>
        Sochinenie,

        /// <summary>
        /// Мастер-листы МАШ-18, 18А
        /// </summary>
        Mash18,

        /// <summary>
        /// Мастер-листы ПНО (ППЭ 16) и ПНО-2 (ППЭ 16-2)
        /// </summary>
        Mash1204,

        /// <summary>
        /// В редакции ППЭ 15, 15-19, 15-20
        /// </summary>
        ShapePpe,

        #endregion

        #region Штаб

        /// <summary>
        /// Формы штаба (с 15-04 по 15-01)
        /// </summary>
        ShapePpeOther,
        #endregion

        #region Контрольные проверки

        /// <summary>
        /// Дубликаты
        /// </summary>
        Dubli,

        /// <summary>
        /// Пустые
        /// </summary>
        Empty,

        /// <summary>
        /// Неидентифицированный бланк
        /// </summary>
        Unknown,

        #region Контроль всех страниц

        /// <summary>
        /// Все страницы полного комплекта
        /// </summary>
        FullWorks,

        /// <summary>
        /// Все страницы неполного комплекта
        /// </summary>
        NotFullWorks,

        #endregion

        #region Контроль бланков с других предметов

        /// <summary>
        /// Неправильный код предмета
        /// </summary>
        OtherSubject,

        /// <summary>
        /// Blanks printed on another station, reported as Code20.
        /// </summary>
        OtherStation,

        #endregion

        #region Контроль на штабе

        /// <summary>
        /// Не все обязательные формы штаба отсканированы
        /// </summary>
        Blanks,

        /// <summary>
        /// Values are positional; inserting one in the middle shifts all later values if they are
        /// ever stored as integers.
        /// </summary>
        BlanksGve,

        #endregion

        #region Контроль бланков в ППЭ

        /// <summary>
        /// Не все обязательные формы ППЭ отсканированы
        /// </summary>
        Forms,

        /// <summary>
        /// Формы штаба, обнаруженные в ППЭ
        /// </summary>
        StaffForms,

        #endregion

        /// <summary>
        /// Не все страницы многостраничных форм МАШ-18 и ППЭ 10-2 (ППЭ 15-2) отсканированы
        /// </summary>
        NotFullMash,

        /// <summary>
        /// Не все страницы многостраничных форм ППЭ 12-02 (ППЭ 15-19), ППЭ-12-04МАШ (ППЭ 15-20) отсканированы
        /// </summary>
        NotFullVedomost,

        /// <summary>
        /// Формат
        /// </summary>
        BadFormat,

        /// <summary>
        /// Некачественные без комментария
        /// </summary>
        BadFormatWithoutComment,

        #region Без штрихкода

        /// <summary>
        /// Нарушена геометрия
        /// </summary>
        WrongGeometry,

        /// <summary>
        /// Некорректный формат QR кода
        /// </summary>
        QrNotDetected,

        /// <summary>
        /// Некорректный формат ShkEan кода
        /// </summary>
        EanNotDetected,

        #endregion

        /// <summary>
        /// Нарушен порядок следования БО2
        /// </summary>
        WrongSequence,

        #endregion
    }
}
