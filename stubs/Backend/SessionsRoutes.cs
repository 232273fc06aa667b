namespace Backend;

public static class SessionsRoutes
{
    public static void Map(WebApplication app, Store store)
    {
    }
}
