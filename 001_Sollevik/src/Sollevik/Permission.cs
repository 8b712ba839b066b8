namespace Sollevik {
	/// <summary>
	/// Names are the Android permission names without the "android.permission." prefix.
	/// </summary>
	public enum Permission {
		READ_PHONE_STATE,
		GET_ACCOUNTS,
		WRITE_EXTERNAL_STORAGE,
	}
} // namespace Sollevik
