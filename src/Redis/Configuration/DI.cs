/*
 * Registers a singleton Lazy, so ConnectionMultiplexer.Connect runs on the first .Value access,
 * reading the "Redis" connection string at that point.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using StackExchange.Redis;

namespace Sellerix.Redis.Configuration;

public static class DI
{
    public static IServiceCollection AddRedisLazy(this IServiceCollection services, IConfiguration configuration)
    {
        services.AddSingleton(new Lazy<IConnectionMultiplexer>(() => ConnectionMultiplexer.Connect(configuration.GetConnectionString("Redis")!)));
        return services;
    }
}
