namespace Backend;

public static class CharactersRealmsRoutes
{
    public static void Map(WebApplication app, Store store)
    {
    }
}
