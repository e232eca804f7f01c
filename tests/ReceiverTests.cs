/*
 * xUnit tests drive the app's receivers against the stubbed Android host. Each test writes a
 * settings file into a fresh temp folder, delivers one broadcast, and then checks which alarms
 * remain armed or which intents were started. The SMS test also opens a raw TCP listener to catch
 * the alert e-mail POST.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Android.App;
using Android.Content;
using Xunit;

namespace FindMyPhone.Tests;

public class ReceiverTests
{
    private static Context NewContext(string settings)
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(folder + "/settings.json", settings);
        // Also installs the context as Application.Context, which the app's alarm code reads.
        return Application.Context = new Context(folder);
    }

    private static List<Intent> Sms(string settings, params string[] parts)
    {
        var context = NewContext(settings);
        // Wraps each part's UTF-8 bytes, then the whole array, in Java objects, as the "pdus"
        // extra carries them.
        var pdus = new Java.Lang.Object(parts.Select(part => new Java.Lang.Object(Encoding.UTF8.GetBytes(part))).ToArray());
        new SmsReceiver().OnReceive(context, new Intent("android.provider.Telephony.SMS_RECEIVED").PutExtra("pdus", pdus));
        return context.Started;
    }

    [Fact]
    public void PowerConnectedRearmsBatteryAlarmAndCancelsLowBatteryAlarm()
    {
        foreach (var email in new[] { "me@x.org", "" })
        {
            var context = NewContext($$"""{"PrimaryEmail": "{{email}}"}""");
            var alarms = (AlarmManager)context.GetSystemService(Context.AlarmService);
            var lowBattery = new PendingIntent("com.obravo.findmyphone.BATTERY_LOW_ALARM", 1);
            alarms.Armed.Add(lowBattery);
            new PowerConnectedReceiver().OnReceive(context, new Intent(Intent.ActionPowerConnected));
            // With an address, the low-battery alarm is cancelled and the battery alarm (code 0)
            // armed; an empty PrimaryEmail leaves only the low-battery alarm.
            Assert.Equal(email == "" ? lowBattery : new("com.obravo.findmyphone.BATTERY_ALARM", 0), alarms.Armed.Single());
        }
    }

    [Fact]
    public async Task SmsKeyStartsTrackingAndEmailsAlertUnderOneEventId()
    {
        // Port 0 lets the OS pick a free port, which LocalEndpoint then puts into ServiceUrl.
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        // The parts "find " and "me" must join into the SmsKey "find me" for the service to start.
        var service = Assert.Single(Sms($$"""{"PrimaryEmail": "me@x.org", "SmsKey": "find me", "ServiceUrl": "http://{{server.LocalEndpoint}}"}""", "find ", "me"));
        Assert.Equal(("com.obravo.findmyphone.LOCATION_SERVICE", "com.obravo.findmyphone", "Sms"), (service.Action, service.Package, service.Extras.GetString("EVENT_TYPE")));
        // Waits at most nine seconds for the alert request to connect.
        var reader = new StreamReader((await server.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(9))).GetStream());
        var request = "";
        // Reads one character at a time until the JSON body's closing brace or end of stream; no
        // HTTP response is ever sent.
        for (int c; !request.EndsWith('}') && (c = reader.Read()) >= 0;) request += (char)c;
        Assert.StartsWith("POST /SendAlertEmail", request);
        // The intent's EVENT_UUID must appear in the posted alert, tying both to one event.
        Assert.Contains(service.Extras.GetString("EVENT_UUID"), request);
        Assert.Contains("me@x.org", request);
    }

    [Fact]
    public void EmergencyCodeInAnyCaseOpensEmergencyScreen()
    {
        var settings = """{"PrimaryEmail": "me@x.org", "SmsKey": "find me", "EmergencyCode": "Help"}""";
        // Matching ignores case: "hELP" triggers the code "Help".
        var activity = Assert.Single(Sms(settings, "hELP"));
        // Android requires NewTask when an activity is started from a non-activity context.
        Assert.Equal((typeof(EmergencyActivity), ActivityFlags.NewTask), (activity.Component, activity.Flags));
        // Text matching neither the code nor the key starts nothing.
        Assert.Empty(Sms(settings, "hello"));
    }
}
