/*
 * Unit-of-work contract whose asynchronous save commits changes and returns a count.
 */
namespace Sellerix.DAL.IRepositories.Core;

public interface ITrackedUnitOfWork<TChangeProperties>
{
    Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
}
