using Android.App;
using Android.Content;

namespace FindMyPhone.Utils
{
    public class BatteryLowManager(AlarmManager manager)
    {
        // Cancels the alarm armed with this action and request code.
        public void unRegisterBatteryLowAlarm()
        {
            manager.Cancel(PendingIntent.GetBroadcast(Application.Context, 1, new Intent("com.obravo.findmyphone.BATTERY_LOW_ALARM")));
        }
    }
}
