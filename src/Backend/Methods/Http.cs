namespace TalreZa.Http { public class HttpRequests { } }
