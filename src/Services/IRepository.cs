/*
 * The data-access contract for any BaseEntity type. Queries come back as IQueryable so callers can
 * compose them further. It also offers lookups by id or filter, inserts, updates and filter-based
 * deletes, with SaveChanges in sync and async forms.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Web.Framework.Common.Domain.Schema;

namespace Web.Framework.Common.Infrastructure.Services
{
    public interface IRepository<TEntity> where TEntity : BaseEntity
    {
        IQueryable<TEntity> GetAll();
        IQueryable<TEntity> GetAll(Expression<Func<TEntity, bool>> filter);
        TEntity FindById(string id);
        TEntity Find(Expression<Func<TEntity, bool>> filter);
        Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> filter);
        Task Delete(Expression<Func<TEntity, bool>> filter);
        Task<TEntity> InsertAsync(TEntity item);
        TEntity Insert(TEntity item);
        Task<TEntity> Update(TEntity item);
        void SaveChanges();
        Task SaveChangesAsync();
    }
}
