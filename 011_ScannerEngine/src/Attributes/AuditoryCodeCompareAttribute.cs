/*
 * Two validation attributes for auditory edit forms. AuditoryCodeCompareAttribute uses reflection
 * to read a sibling property, which should hold the codes already in use as IEnumerable<int>. It
 * rejects the reserved staff code 7777 and any code already in that list. DboValidationAttribute
 * applies the usual required check only when the object's BlankSetType is one of the two Dbo
 * kinds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Scanner.Engine.Attributes
{
    /// <summary>
    /// Предотвращает появление в аудитории кода 7777 и уже существующих кодов.
    /// </summary>
    public class AuditoryCodeCompareAttribute : CompareAttribute
    {
        public AuditoryCodeCompareAttribute(string otherProperty) : base(otherProperty)
        {
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var otherPropertyInfo = validationContext.ObjectType.GetProperty(OtherProperty);

            if (otherPropertyInfo == null)
            {
                return new ValidationResult(string.Format(CultureInfo.CurrentCulture, "Unknown property {0}", OtherProperty));
            }

            // If the other property is not an IEnumerable<int>, the cast gives null and the
            // duplicate check below is skipped.
            var otherValue = otherPropertyInfo.GetValue(validationContext.ObjectInstance, null) as IEnumerable<int>;
            // The reserved-code test runs before the duplicate test, so 7777 gets its own message
            // even if it also appears in the list.
            if (Equals(value, Core.ScanConstants.StaffCode) && !Equals(value, otherValue))
            {
                return new ValidationResult("Код 7777 зарезервирован для Штаба! Введите другой код аудитории.");
            }

            // Only int values are checked for duplicates; null or non-int values fall through to
            // success.
            if (value is int auditoryCode)
            {
                if (otherValue != null && otherValue.Contains(auditoryCode))
                {
                    return new ValidationResult("Аудитория с таким кодом уже существует! Введите другой код аудитории.");
                }
            }

            // A null result means the value is valid, the same as ValidationResult.Success.
            return null;
        }
    }

    public class DboValidationAttribute : RequiredAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // The property is resolved on the interface by its name string, so the validated
            // object is expected to implement IAuditoryEditItem.
            var item = typeof(Interfaces.IAuditoryEditItem).GetProperty("BlankSetType");
            if (item != null)
            {
                var blankSetType = (Scheduler.Core.Enums.BlankSetType)item.GetValue(validationContext.ObjectInstance);
                // Only Gve10Dbo and Gve11Dbo reach the required check; any other blank set type
                // passes whatever the value is.
                switch (blankSetType)
                {
                    case Scheduler.Core.Enums.BlankSetType.Gve10Dbo:
                    case Scheduler.Core.Enums.BlankSetType.Gve11Dbo:
                        return base.IsValid(value, validationContext);
                }

                return ValidationResult.Success;
            }

            // Fallback when the lookup finds no such property: the plain required rule applies.
            return base.IsValid(value, validationContext);
        }
    }
}
