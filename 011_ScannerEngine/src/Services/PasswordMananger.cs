/*
 * Checks an entered application password by encrypting it and comparing the result with the
 * encrypted value stored in the password app setting.
 */
using System;
using System.Configuration;
using Scanner.Engine.Utils;

namespace Scanner.Engine.Services
{
    public class PasswordMananger
    {
        public static bool CheckPassword(string password)
        {
            var encrypted = ConfigurationManager.AppSettings["password"];
            // An unset value throws instead of returning false.
            if (string.IsNullOrEmpty(encrypted))
            {
                throw new InvalidOperationException("Не задан пароль для приложения!");
            }

            var result = string.Equals(PasswordProtector.Encrypt(password), encrypted, StringComparison.InvariantCulture);
            return result;
        }
    }
}
