/*
 * Wraps an API reply as an array of errors and an array of T items.
 */
namespace TalreZa.Models
{
    public class Response<T> where T: IResultDatum
    {
        public ApiError[] errors;
        public T[] data;
    }
}
