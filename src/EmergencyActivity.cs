/*
 * An empty Android activity, started as the emergency screen.
 */
using Android.App;

namespace FindMyPhone
{
    [Activity]
    public class EmergencyActivity : Activity
    {
    }
}
