namespace Backend;

public static class AccountsRoutes
{
    public static void Map(WebApplication app, Store store)
    {
    }
}
