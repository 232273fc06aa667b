namespace TalreZa
{
    public static class JsonUtil
    {
        /// <summary>
        /// The name of the info type <typeparamref name="T"/>, as the backend's "info" query value.
        /// </summary>
        public static string Type<T>()
        {
            return typeof(T).Name;
        }
    }
}
