/*
 * Declares generic async data access over a SQLite table for any class with a public parameterless
 * constructor. It reads all rows, by id, by predicate, or by predicate with ordering, or returns
 * an AsyncTableQuery to build on, and inserts, updates and deletes one entity at a time, each
 * returning an int.
 */
using SQLite;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ObroZa.Database
{
    public interface IRepository<T>
        where T : class, new()
    {
        Task<List<T>> Get();

        Task<T> Get(int id);

        /// <summary>
        /// Both expressions default to null; TValue is the type of the sort key chosen by orderBy.
        /// </summary>
        Task<List<T>> Get<TValue>(Expression<System.Func<T, bool>> predicate = null, Expression<System.Func<T, TValue>> orderBy = null);

        Task<T> Get(Expression<System.Func<T, bool>> predicate);

        AsyncTableQuery<T> AsQueryable();

        Task<int> Insert(T entity);

        Task<int> Update(T entity);

        Task<int> Delete(T entity);
    }
}
