namespace Backend;

public static class AuthRoutes
{
    public static void Map(WebApplication app, Store store)
    {
    }
}
