/*
 * Options for gatekeeper checks; IsEditor is nullable so it can stay unset.
 */
namespace TalreZa.Models
{
    public interface IGatekeeperOpts
    {
        string BuildId { get; set; }
        string PlayerId { get; set; }
        string Platform { get; set; }
        bool? IsEditor { get; set; }
        string EnvironmentOverride { get; set; }
    }
}
