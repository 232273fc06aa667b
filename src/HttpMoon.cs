namespace TalreZa
{
    /// <summary>
    /// The HTTP methods of Moon requests.
    /// </summary>
    public enum HttpMoon
    {
        Post
    }
}
