namespace Backend;

public static class NewsQueryDataRoutes
{
    public static void Map(WebApplication app, Store store)
    {
    }
}
