using JsonFx;

namespace Sollevik {
	public class PermissionRequest {
		public PermissionRequest() {}

		[JsonName("permission")]
		public Permission Permission { get; set; }

		[JsonName("granted")]
		public bool Granted { get; set; }

		/// <summary>
		/// One granted result for each permission, in the order asked; used where no device asks
		/// the user.
		/// </summary>
		public static PermissionRequest[] makeResults(Permission[] permissions) {
			var results = new PermissionRequest[permissions.Length];
			for (int i = 0; i < permissions.Length; i++) {
				results[i] = new PermissionRequest { Permission = permissions[i], Granted = true };
			}
			return results;
		}
	}
} // namespace Sollevik
