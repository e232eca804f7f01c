// Stand-in for the app's WCF alert service: prints each alert e-mail instead of sending it.
#:sdk Microsoft.NET.Sdk.Web
#:property PublishAot=false
var app = WebApplication.Create(args);
app.MapPost("/SendAlertEmail", (Alert alert) => Console.WriteLine($"e-mail to {alert.PrimaryEmail}: {alert.Subject}, {alert.EventType} event {alert.EventUuid}"));
app.Run();

record Alert(string EventUuid, string PrimaryEmail, string EventType, string Subject);
