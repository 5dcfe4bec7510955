/*
 * A generic Entity Framework repository over a ModelDb set, with soft delete and audit fields.
 * GetAll hides rows whose Deleted flag is true, and Delete only sets that flag. Inserts fill the
 * id, the timestamps and the acting user's id from the current HTTP request. Delete, both inserts
 * and Update save at once.
 */
using System.Data.Entity;
using Web.Framework.Common.Domain.Builders;
using Web.Framework.Common.Domain.Schema;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNet.Identity;
using System.Web;
using System;
using System.Collections.Generic;

namespace Web.Framework.Common.Infrastructure.Services
{
    public class Repository<TEntity> : IRepository<TEntity> where TEntity : BaseEntity
    {
        private readonly ModelDb _db;
        private DbSet<TEntity> _entities;
        public Repository(ModelDb db)
        {
            _db = db;
            _entities = _db.Set<TEntity>();
        }

        public IQueryable<TEntity> GetAll()
        {
            return _entities.Where(x => x.Deleted != true);
        }

        public IQueryable<TEntity> GetAll(Expression<Func<TEntity, bool>> filter)
        {
            // A null filter falls back to the plain soft-delete query.
            if (filter == null) return GetAll();
            return _entities.Where(x => x.Deleted != true).Where(filter);
        }

        public TEntity FindById(string id)
        {
            // Find looks up the key directly with no Deleted filter, so soft-deleted rows are
            // returned too.
            return _entities.Find(id);
        }

        public TEntity Find(Expression<Func<TEntity, bool>> filter)
        {
            // The entity is not tracked, so changing it saves nothing unless it is passed to
            // Update.
            return _entities.AsNoTracking().FirstOrDefault(filter);
        }

        public async Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> filter)
        {
            return await _entities.FirstOrDefaultAsync(filter);
        }

        public async Task Delete(Expression<Func<TEntity, bool>> filter)
        {
            TEntity entity = await FindAsync(filter);
            // A missing row throws KeyNotFoundException. The lookup has no Deleted filter, so a
            // row already deleted is found and flagged again.
            if (entity == null) throw new KeyNotFoundException();
            entity.Deleted = true;
            await _db.SaveChangesAsync();
        }

        public async Task<TEntity> InsertAsync(TEntity item)
        {
            // Any Id or audit values already on the item are replaced. The user id comes from
            // HttpContext.Current, so this needs a request context.
            item.Id = Guid.NewGuid().ToString();
            item.Deleted = false;
            item.CreatedOnUtc = DateTime.UtcNow;
            item.UpdateOnUtc = DateTime.UtcNow;
            item.CreatedBy = HttpContext.Current.User.Identity.GetUserId();
            item.UpdatedBy = HttpContext.Current.User.Identity.GetUserId();
            _entities.Add(item);
            await _db.SaveChangesAsync();
            return item;
        }

        public TEntity Insert(TEntity item)
        {
            item.Id = Guid.NewGuid().ToString();
            item.Deleted = false;
            item.CreatedOnUtc = DateTime.UtcNow;
            item.UpdateOnUtc = DateTime.UtcNow;
            item.CreatedBy = HttpContext.Current.User.Identity.GetUserId();
            item.UpdatedBy = HttpContext.Current.User.Identity.GetUserId();
            _entities.Add(item);
            _db.SaveChanges();
            return item;
        }

        public async Task<TEntity> Update(TEntity item)
        {
            item.UpdatedBy = HttpContext.Current.User.Identity.GetUserId();
            item.UpdateOnUtc = DateTime.UtcNow;
            // Marking the whole entry Modified writes every mapped column, so the created fields
            // and Deleted are saved exactly as the item carries them.
            _db.Entry(item).State = EntityState.Modified;
            await _db.SaveChangesAsync();
            return item;
        }

        public void SaveChanges()
        {
            _db.SaveChanges();
        }
        public async Task SaveChangesAsync()
        {
            await _db.SaveChangesAsync();
        }
    }

}
