namespace TalreZa.Client { public class BackendApi { } }
