using System;
using Newtonsoft.Json;

namespace TalreZa.Models {
	/// <summary>
	/// Options available when building TalreZa for Gatekeeper connection.
	/// Options using <see langword="null"/> will be driven by EnvironmentConfig.
	/// </summary>
	public class GatekeeperOpts : IGatekeeperOpts {
		/// <summary>
		/// Generates the endpoint URL for Gatekeeper using these opts.
		/// </summary>
		/// <returns>A <see cref="String"/> value.</returns>
		public string GenerateEndpoint() {
			// An empty override counts as unset, so "" falls back to EnvironmentConfig.Environment
			// instead of producing an empty environment segment.
			string environment = string.IsNullOrEmpty(this.EnvironmentOverride) ? EnvironmentConfig.Environment : this.EnvironmentOverride;
			// Only an explicit true selects the local endpoint; both null and false go to the
			// remote host.
			if (this.IsEditor == true) {
				return "http://localhost:3000/dev/gatekeeper";
			} else {
				var host = (this.isModern ? "https://moon-gatekeeper" : "https://enter") + (environment == "production" ? "" : "-" + environment) + ".gamehost.example";
				var path = (this.isModern ? "" : "/gatekeeper");
				return host + path;
			}
		}
		
		/// <summary>
		/// The build ID to use for this Gatekeeper login.
		/// Optional.
		/// </summary>
		public string BuildId { get; set; }

		/// <summary>
		/// The player ID to use in lieu of a token. Used for logging in as a 'DummyUser', or alt.
		/// Optional.
		/// </summary>
		public string PlayerId { get; set; }

		/// <summary>
		/// The platform to submit when logging in.
		/// Optional.
		/// </summary>
		public string Platform { get; set; }

		/// <summary>
		/// Used to mark this call as coming from the editor.
		/// If this value is null, it will be override according to application state.
		/// </summary>
		public bool? IsEditor { get; set; }
		
		/// <summary>
		/// Used to force a specific Moon Environment.
		/// If this value is null, it will be override by EnvironmentConfig.
		/// </summary>
		public string EnvironmentOverride { get; set; }

		/// <summary>
		/// Whether this game uses 'modern' Gatekeeping
		/// </summary>
		private bool isModern;
	}
}
