/*
 * Runs an action on a fresh ScanDb context inside a database transaction and commits once the
 * action returns; the inherited Execute initializes the context and disposes it afterwards.
 */
using System;
using Scanner.Core.DbModel;
using Scanner.Engine.DbWrappers;

namespace Scanner.Engine.Data
{
    public class ScanDbWrapper : DbContextWrapper<ScanDb>
    {
        public void ExecWithTransaction(Action<ScanDb> action)
        {
            Execute(c =>
            {
                var t = c.Database.BeginTransaction();
                action.Invoke(c);
                t.Commit();
            });
        }
    }
}
