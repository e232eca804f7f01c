/*
 * Posts an alert e-mail request as JSON to the configured service's /SendAlertEmail endpoint and
 * blocks until the reply arrives.
 */
using System.Net.Http.Json;
using FindMyPhone.Enums;
using FindMyPhone.Utils;

namespace FindMyPhone.Wcf
{
    public class WcfWebCaller
    {
        private static readonly HttpClient Client = new();

        public void SendAlertEmail(string eventUuid, SettingsPojo settings, string source, EventType eventType, string subject)
        {
            var alert = new { eventUuid, settings.PrimaryEmail, source, eventType = eventType.ToString(), subject };
            // Blocks on Result; a non-success status throws HttpRequestException.
            Client.PostAsJsonAsync(settings.ServiceUrl + "/SendAlertEmail", alert).Result.EnsureSuccessStatusCode();
        }
    }
}
