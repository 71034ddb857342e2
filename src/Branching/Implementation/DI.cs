/*
 * Registers the caller's resolver types as scoped implementations of the two resolver interfaces.
 */
using Microsoft.Extensions.DependencyInjection;
using Sellerix.Storage.Branching.Interfaces;

namespace Sellerix.Storage.Branching.Implementation;

public static class DI
{
    public static void RegisterStorageResolvers<TDefaultBranchResolver, TUserBranchResolver>(IServiceCollection services)
        where TDefaultBranchResolver : class, IDefaultBranchResolver
        where TUserBranchResolver : class, IUserBranchResolver
    {
        // These are two separate registrations, so one class used for both interfaces yields two
        // distinct instances per scope.
        services.AddScoped<IDefaultBranchResolver, TDefaultBranchResolver>();
        services.AddScoped<IUserBranchResolver, TUserBranchResolver>();
    }
}
