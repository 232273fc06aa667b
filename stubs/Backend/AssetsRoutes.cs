namespace Backend;

public static class AssetsRoutes
{
    public static void Map(WebApplication app, Store store)
    {
    }
}
