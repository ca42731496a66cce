using System;

using System.Data.Entity;
using System.Threading.Tasks;

namespace DbContextWrapper
{
    /// <summary>
    /// Interfaz de envoltura  de un DbContext
    /// </summary>
    /// <typeparam name="T">Contexto que va a ser usado</typeparam>
    public interface IDbContextWrapper<T> where T : DbContext
    {
        /// <summary>
        /// Ejecuta el contexto de la base de datos
        /// </summary>
        /// <param name="action">Accion que va a realizar la base de datos</param>
         void Execute(Action<T> action);

        /// <summary>
        /// Ejecuta el contexto de la base de datos
        /// </summary>
        /// <typeparam name="TResult">Resultados de la transaccion</typeparam>
        /// <param name="action">Accion que va a realizar la base de datos</param>
         TResult Execute<TResult>(Func<T, TResult> action);

        /// <summary>
        /// Ejecuta el contexto de la base de datos
        /// </summary>
        /// <param name="action">Accion que va a realizar la base de datos</param>
        Task ExecuteAsync(Func<T, Task> action);

        /// <summary>
        /// Ejecuta el contexto de la base de datos
        /// </summary>
        /// <param name="action">Accion que va a realizar la base de datos</param>
        Task<TResult> ExecuteResultAsync<TResult>(Func<T, Task<TResult>> action);
    }
}
