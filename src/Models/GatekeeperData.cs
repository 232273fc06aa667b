/*
 * Groups endpoint sets for the prod, staging and dev environments.
 */
namespace TalreZa.Models
{
    public class GatekeeperData
    {
        public GatekeeperEndpointsFromId prod;
        public GatekeeperEndpointsFromId staging;
        public GatekeeperEndpointsFromId dev;
    }
}
