namespace FindMyPhone.Utils
{
    // ServiceUrl: the app's alert service.
    public record SettingsPojo(string PrimaryEmail, string SmsKey, string EmergencyCode, string ServiceUrl);
}
