/*
 * Reads the app's settings from settings.json in its files folder, and arms a repeating
 * battery-check broadcast alarm that fires every fifteen minutes.
 */
using System.Text.Json;
using Android.App;
using Android.Content;

namespace FindMyPhone.Utils
{
    public class BatteryImplementation
    {
        /// <summary>
        /// Fifteen minutes in milliseconds (15 × 60 × 1000 = 900000); also the first delay unless
        /// re-arming.
        /// </summary>
        private const long Interval = 15 * 60 * 1000;

        public SettingsPojo GetSettingsPojo(Context context)
        {
            var path = context.FilesDir.AbsolutePath + "/settings.json";
            // Gives null when no settings file exists, so callers must handle a missing settings
            // object.
            return File.Exists(path) ? JsonSerializer.Deserialize<SettingsPojo>(File.ReadAllText(path)) : null;
        }

        // A re-arm checks at once: the charger changed the battery's state.
        public void RegisterAlarmReciver(AlarmManager manager, bool rearm)
        {
            var operation = PendingIntent.GetBroadcast(Application.Context, 0, new Intent("com.obravo.findmyphone.BATTERY_ALARM"));
            manager.SetRepeating(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + (rearm ? 0 : Interval), Interval, operation);
        }
    }
}
