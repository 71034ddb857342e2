/*
 * Registers nothing for the game-user data layer and returns the same collection for chaining.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked.Extensions;

public static class DI
{
    public static IServiceCollection AddStorageGameUserDal(this IServiceCollection services, IConfiguration configuration) => services;
}
