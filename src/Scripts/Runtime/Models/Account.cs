namespace TalreZa.Models;

public class Account<TInfo> : ModelBase<TInfo>, IAccount<TInfo>, IModelBase<TInfo>, IResultDatum
{
    public string id { get; set; }

    public string name { get; set; }

    public Account()
    {
    }
}
