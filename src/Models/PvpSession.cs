/*
 * Session record that holds expiry three ways: a string, a nullable epoch number and an expired
 * flag, none derived from another here.
 */
namespace TalreZa.Models
{
    public class PvpSession<TInfo> : ModelBase<TInfo>, IPvpSession<TInfo>
    {
        public string id { get; set; }
        public string appId { get; set; }
        
        public string serverId { get; set; }

        public string expiresAt { get; set; }
        
        public bool expired { get; set; }
        
        public double? expiresAtEpoch { get; set; }
    }
}
