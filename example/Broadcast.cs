// Plays Android's part: hands one broadcast to the app's receiver.
#:project ../src/FindMyPhone.csproj
#:property PublishAot=false
using Android.Content;
using FindMyPhone;

var context = Android.App.Application.Context = new Context(args[0]);
if (args[1] == "power")
{
    new PowerConnectedReceiver().OnReceive(context, new Intent(Intent.ActionPowerConnected));
}
else
{
    var pdus = args[2..].Select(part => new Java.Lang.Object(System.Text.Encoding.UTF8.GetBytes(part))).ToArray();
    new SmsReceiver().OnReceive(context, new Intent("android.provider.Telephony.SMS_RECEIVED").PutExtra("pdus", new Java.Lang.Object(pdus)).PutExtra("format", "3gpp"));
    // The alert e-mail goes out in the background.
    Thread.Sleep(3000);
}
