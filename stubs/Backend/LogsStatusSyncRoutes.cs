namespace Backend;

public static class LogsStatusSyncRoutes
{
    public static void Map(WebApplication app, Store store)
    {
    }
}
