namespace TalreZa.Models;

public class App<TInfo> : ModelBase<TInfo>, IApp<TInfo>, IModelBase<TInfo>, IResultDatum
{
    public string id { get; set; }

    public App()
    {
    }
}
