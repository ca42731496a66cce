/*
 * Bindable station settings whose properties are read and written through the base class's
 * GetValue and SetValue. Four nullable codes carry required and range attributes. IsValid checks
 * these codes, and Info renders a numbered, zero-padded summary.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Text;
using UI.Helpers;

namespace Scanner.Engine.Dto
{
    public class Station : PropertyChangedNotification
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Nullable so that an empty field differs from zero; Required rejects null, and Range
        /// accepts 1 to 99 inclusive.
        /// </summary>
        [Display(Name = "Код Региона")]
        [Required(ErrorMessage = "Поле {0} должно быть заполнено.")]
        [Range(1, 99)]
        public int? Region
        {
            get => GetValue(() => Region);
            set => SetValue(() => Region, value);
        }

        [Display(Name = "Код МСУ")]
        [Required(ErrorMessage = "Поле {0} должно быть заполнено.")]
        [Range(1, 9999)]
        public int? Msu
        {
            get => GetValue(() => Msu);
            set => SetValue(() => Msu, value);
        }

        [Display(Name = "Код ППЭ")]
        [Required(ErrorMessage = "Поле {0} должно быть заполнено.")]
        [Range(1, 9999)]
        public int? Ppe
        {
            get => GetValue(() => Ppe);
            set => SetValue(() => Ppe, value);
        }

        [Display(Name = "Номер компьютера")]
        [Required(ErrorMessage = "Поле {0} должно быть заполнено.")]
        [Range(1, 999)]
        public int? ComputerNumber
        {
            get => GetValue(() => ComputerNumber);
            set => SetValue(() => ComputerNumber, value);
        }

        public bool IsReserve
        {
            get => GetValue(() => IsReserve);
            set => SetValue(() => IsReserve, value);
        }

        public bool CanChangeRegion
        {
            get => GetValue(() => CanChangeRegion);
            set => SetValue(() => CanChangeRegion, value);
        }

        /// <summary>
        /// Checks the four codes in order and stops at the first failure; IsReserve and
        /// CanChangeRegion are not checked.
        /// </summary>
        public bool IsValid()
        {
            return IsValid(nameof(Region))
                   && IsValid(nameof(Msu))
                   && IsValid(nameof(Ppe))
                   && IsValid(nameof(ComputerNumber));
        }

        public string Info()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Информация о ППЭ:");
            sb.AppendLine($@"[0]: Код региона - {Region}");
            // Values are zero-padded: Msu 7 prints as 007, Ppe 42 as 0042 and ComputerNumber 5 as
            // 005. An Msu above 999 prints in full, and a null value prints as an empty string.
            sb.AppendLine($@"[1]: Код МСУ - {Msu:000}");
            sb.AppendLine($@"[2]: Код ППЭ - {Ppe:0000}");
            sb.AppendLine($@"[3]: № компьютера - {ComputerNumber:000}");
            sb.AppendLine($@"[4]: Резервная станция - {(IsReserve ? "Да" : "Нет")}");

            return sb.ToString();
        }
    }
}
