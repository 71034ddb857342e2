/*
 * Exposes the current time in UTC through a static property.
 */
namespace Sellerix.Common;

public static class CustomDate
{
    public static DateTime Now => DateTime.UtcNow;
}
