/*
 * Reacts to the charger being plugged in: once saved settings are found and hold a primary email,
 * it calls RegisterAlarmReciver on BatteryImplementation with true, then unregisters the
 * battery-low alarm through BatteryLowManager using the same AlarmManager.
 */
using Android.App;
using Android.Content;
using FindMyPhone.Utils;
using Android.OS;

namespace FindMyPhone
{
    [BroadcastReceiver(Enabled = true, Label = "Action Power Connected")]
    [IntentFilter(new[] { IntentAction })]
    public  class PowerConnectedReceiver : BroadcastReceiver
    {
        private const string IntentAction = Intent.ActionPowerConnected;


        public override void OnReceive(Context context, Intent intent)
        {
	        // Intents with any other action stop here, so only the power-connected broadcast
	        // continues.
	        if (!IntentAction.Equals(intent.Action)) {
		        return;
            }

            var impl = new BatteryImplementation();
            var settingsPojo= impl.GetSettingsPojo(Android.App.Application.Context);
            if (settingsPojo == null) {
                return;
            }

            if (string.IsNullOrEmpty(settingsPojo.PrimaryEmail)) {
                return;
            }

            var manager = context.GetSystemService(Context.AlarmService) as AlarmManager;
            impl.RegisterAlarmReciver(manager,true);
            var batteryLowManager = new BatteryLowManager(manager);
            batteryLowManager.unRegisterBatteryLowAlarm();
        }
    }
}
