/*
 * Handles incoming SMS broadcasts once settings with a primary email exist. It joins the bodies of
 * every message part in the intent into one text and compares that text with the stored codes. A
 * text equal to the SMS key starts the location service under a new event id and sends an alert
 * email in the background. Otherwise, a text equal to the emergency code, ignoring case, opens
 * EmergencyActivity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Telephony;
using Android.OS;
using FindMyPhone.Utils;


namespace FindMyPhone
{
    [BroadcastReceiver(Enabled = true, Label = "SMS Receiver", Permission = "android.permission.BROADCAST_SMS")]
    [IntentFilter(new[] { "android.provider.Telephony.SMS_RECEIVED" })]
    public class SmsReceiver : BroadcastReceiver
    {
        private const string Tag = "SMSBroadcastReceiver";
        private const string IntentAction = "android.provider.Telephony.SMS_RECEIVED";

        public override void OnReceive(Context context, Intent intent)
        {
            if (!IntentAction.Equals(intent.Action))
            {
                return;
            }

            var bundle = intent.Extras; //---get the SMS message passed in---
            if (bundle == null)
            {
                return;
            }

            var impl = new BatteryImplementation();
            var settingsPojo = impl.GetSettingsPojo(Android.App.Application.Context);
            if (settingsPojo == null || string.IsNullOrEmpty(settingsPojo.PrimaryEmail))
            {
                return;
            }

            // The pdus extra is a Java array of byte arrays, one per message part, and each is
            // copied into a managed byte array before parsing.
            var pdus = JNIEnv.GetArray<Java.Lang.Object>(bundle.Get("pdus").Handle);
            var msgs = new SmsMessage[pdus.Length];
            var sb = new System.Text.StringBuilder();
            for (var i = 0; i < msgs.Length; i++)
            {
                var rawPdus = new byte[JNIEnv.GetArrayLength(pdus[i].Handle)];
                JNIEnv.CopyArray(pdus[i].Handle, rawPdus);
                // From API 23 the two-argument CreateFromPdu is used with the format string taken
                // from the broadcast, while older releases use the single-argument form.
                if ((int)Android.OS.Build.VERSION.SdkInt < 23)
                {
                    msgs[i] = SmsMessage.CreateFromPdu(rawPdus);
                }
                else
                {
                    var format = bundle.GetString("format");
                    msgs[i] = SmsMessage.CreateFromPdu(rawPdus, format);
                }
                // Bodies are appended in array order, so a key split across two parts is rebuilt
                // into a single string before the comparison.
                sb.Append(msgs[i].MessageBody);
            }

            var smsKey = settingsPojo.SmsKey;
            var emergencyCode = settingsPojo.EmergencyCode;
            // With no SMS key set, neither check runs, so an emergency code on its own never
            // triggers anything.
            if (!string.IsNullOrEmpty(smsKey))
            {
                // The whole joined text must match the key exactly and case-sensitively, so any
                // extra words around the key mean no match.
                if (smsKey.Equals(sb.ToString()))
                {
                    // The service intent and the alert email share this one id, which ties both to
                    // the same event.
                    var eventUuid = Guid.NewGuid().ToString();
                    var serviceIntent = new Intent("com.obravo.findmyphone.LOCATION_SERVICE");
                    serviceIntent.SetPackage(context.PackageName);
                    serviceIntent.PutExtra("EVENT_TYPE", Enums.EventType.Sms.ToString());
                    serviceIntent.PutExtra("EVENT_UUID", eventUuid);
                    context.StartService(serviceIntent);
                    var wcfWebCaller = new Wcf.WcfWebCaller();
                    // The email is sent on a thread-pool task, and OnReceive returns without
                    // waiting for it.
                    System.Threading.Tasks.Task.Factory.StartNew(() => wcfWebCaller.SendAlertEmail(eventUuid, settingsPojo, "SMS", Enums.EventType.Sms, "Sms Alert"));
                }
                else
                {
                    if (!string.IsNullOrEmpty(emergencyCode))
                    {
                        if (emergencyCode.Equals(sb.ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            var emergencyActivityIntent = new Intent(context, typeof(EmergencyActivity));
                            // NewTask is required because the receiver's context is not an
                            // Activity.
                            emergencyActivityIntent.SetFlags(ActivityFlags.NewTask);
                            context.StartActivity(emergencyActivityIntent);
                        }
                    }
                }
            }
        }
    }
}
