namespace Backend;

public static class OfflineSyncRoutes
{
    public static void Map(WebApplication app, Store store)
    {
    }
}
