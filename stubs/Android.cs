// Stand-in for the Android host (Mono.Android): keeps and prints what the app hands it. A PDU is the SMS body
// as UTF-8; no radio format is decoded.
using System.Runtime.InteropServices;
using Android.Content;

namespace Android.App
{
    public class BroadcastReceiverAttribute : Attribute { public bool Enabled; public string Label, Permission; }
    public class IntentFilterAttribute : Attribute { public IntentFilterAttribute(string[] actions) { } }
    public class ActivityAttribute : Attribute { }
    public class Activity { }
    public class Application { public static Context Context; }

    public record PendingIntent(string Action, int RequestCode)
    {
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent) => new(intent.Action, requestCode);
    }

    public class AlarmManager
    {
        public readonly HashSet<PendingIntent> Armed = new();
        /// <summary>
        /// Trigger time and interval are ignored and the alarm never fires in this stub, unlike
        /// Android, which broadcasts the operation on schedule.
        /// </summary>
        public void SetRepeating(long triggerAtMillis, long intervalMillis, PendingIntent operation) { Armed.Add(operation); Console.WriteLine($"alarm set: {operation}"); }
        public void Cancel(PendingIntent operation) { Armed.Remove(operation); Console.WriteLine($"alarm cancelled: {operation}"); }
    }
}

namespace Android.Content
{
    public enum ActivityFlags { NewTask = 0x10000000 }
    public abstract class BroadcastReceiver { public abstract void OnReceive(Context context, Intent intent); }

    public class Context(string filesDir)
    {
        public const string AlarmService = "alarm";
        private readonly App.AlarmManager alarms = new();
        public readonly List<Intent> Started = new();
        public readonly Java.IO.File FilesDir = new(filesDir);
        public string PackageName => "com.obravo.findmyphone";
        /// <summary>
        /// The name is ignored and the alarm manager always comes back, unlike Android, which
        /// returns the service named.
        /// </summary>
        public object GetSystemService(string name) => alarms;
        /// <summary>
        /// Records the intent like a started activity, unlike Android, which starts a service.
        /// </summary>
        public void StartService(Intent service) => StartActivity(service);

        public void StartActivity(Intent intent)
        {
            Started.Add(intent);
            Console.WriteLine($"started {intent.Action ?? intent.Component.Name} {string.Join(" ", intent.Extras ?? new())}");
        }
    }

    public class Intent
    {
        public const string ActionPowerConnected = "android.intent.action.ACTION_POWER_CONNECTED";
        public readonly string Action;
        public readonly Type Component;
        public string Package;
        public ActivityFlags Flags;
        public OS.Bundle Extras;
        public Intent(string action) => Action = action;
        public Intent(Context packageContext, Type type) => Component = type;
        public Intent SetPackage(string package) { Package = package; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent PutExtra(string name, object value) { (Extras ??= new())[name] = value; return this; }
    }
}

namespace Android.OS
{
    public class Bundle : Dictionary<string, object>
    {
        /// <summary>
        /// A missing key throws KeyNotFoundException here, unlike Android's Bundle, which returns
        /// null.
        /// </summary>
        public Java.Lang.Object Get(string key) => (Java.Lang.Object)this[key];
        public string GetString(string key) => this.GetValueOrDefault(key) as string;
    }

    /// <summary>
    /// Fixed at 34, unlike Android, which reports the device's API level.
    /// </summary>
    public static class Build { public static class VERSION { public static int SdkInt => 34; } }
}

namespace Android.Runtime
{
    public static class JNIEnv
    {
        public static T[] GetArray<T>(IntPtr array) => (T[])GCHandle.FromIntPtr(array).Target;
        public static int GetArrayLength(IntPtr array) => ((Array)GCHandle.FromIntPtr(array).Target).Length;
        public static void CopyArray(IntPtr source, byte[] destination) => ((byte[])GCHandle.FromIntPtr(source).Target).CopyTo(destination, 0);
    }
}

namespace Android.Telephony
{
    public record SmsMessage(string MessageBody)
    {
        public static SmsMessage CreateFromPdu(byte[] pdu) => new(System.Text.Encoding.UTF8.GetString(pdu));
        /// <summary>
        /// The format argument is ignored, unlike Android, which parses 3GPP and 3GPP2 PDUs
        /// differently.
        /// </summary>
        public static SmsMessage CreateFromPdu(byte[] pdu, string format) => CreateFromPdu(pdu);
    }
}

namespace Java.Lang
{
    public class Object(object value) { public readonly IntPtr Handle = GCHandle.ToIntPtr(GCHandle.Alloc(value)); }
}

namespace Java.IO
{
    public record File(string AbsolutePath);
}
