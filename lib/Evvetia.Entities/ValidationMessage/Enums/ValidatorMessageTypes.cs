/*
 * Numeric codes of validation messages; EvvetiaValidatorMessage keys its table by these values
 * cast to int.
 */
namespace Evvetia.ValidationMessage.Enums
{
    /// <summary>
    /// Message kinds; each value is the message's code.
    /// </summary>
    public enum ValidatorMessageTypes
    {
        Information_KeyLoaded = 100,
        Error_InvalidKeyFile = 101,
        Error_InvalidPasswordFile = 102,
        Error_InvalidExamInfo = 103,
        Warning_DifferentRegion = 104,
        Error_DifferentStation = 105,
        Warning_KeyNotLoaded = 106,
        Information_KeyExpired = 107,
        /// <summary>
        /// The codes are not consecutive; 301 and 303 to 306 are the numbers the message texts
        /// quote.
        /// </summary>
        Error_DifferentSubject = 111,
        EvvetiaNotDecrypt = 301,
        EvvetiaExamDate = 303,
        EvvetiaWrongRegion = 304,
        EvvetiaWrongSubject = 305,
        EvvetiaIncorrectData = 306,
        Error_InvalidIndependentPasswordFile = 401
    }
}
