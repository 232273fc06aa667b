namespace Backend;

public static class ConfigsGatekeeperRoutes
{
    public static void Map(WebApplication app, Store store)
    {
    }
}
