using System;

namespace Scanner.Engine.Services
{
    /// <summary>
    /// Events of the scanning engine that any part of the station may follow.
    /// </summary>
    public static class GlobalEvents
    {
        /// <summary>
        /// The "revise carried out" flag of an exam was changed and saved.
        /// </summary>
        public static event Action OnReviseCarriedOutChanged;

        public static void ReviseCarriedOutChanged()
        {
            OnReviseCarriedOutChanged?.Invoke();
        }
    }
}
