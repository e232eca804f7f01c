/*
 * Alert event kinds; names travel as strings in intents and requests.
 */
namespace FindMyPhone.Enums
{
    public enum EventType
    {
        Sms
    }
}
