/*
 * String constants for credential type identifiers, two of them Android-specific.
 */
namespace Sollevik
{
  public sealed class CredentialType
  {
    public const string Uiid = "uiid";
    public const string AndroidId = "udid-android_id";
    public const string SimSerialNumber = "udid-sim_serial_number";
  }
}
