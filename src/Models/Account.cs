/*
 * Holds an account's id, names, connected player and last-active value as strings. The non-generic
 * Account sets the info type to object.
 */
namespace TalreZa.Models;

public class Account<TInfo> : ModelBase<TInfo>, IAccount<TInfo>, IModelBase<TInfo>, IResultDatum
{
    public string id { get; set; }

    public string name { get; set; }

    public string displayName { get; set; }

    public string connectedPlayer { get; set; }

    public string lastActive { get; set; }

    public Account()
    {
    }
}

public class Account : Account<object>, IAccount
{
}
