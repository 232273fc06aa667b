namespace TalreZa.Models.Responses { public class LoginQueueMessage { public string Response; } }
