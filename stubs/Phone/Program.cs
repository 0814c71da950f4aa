// The phone stand-in: starts the app as a phone would and reads the user's commands, one a line.
//   dotnet run --project stubs/Phone -- --api http://127.0.0.1:5080/ [--platform Android]
// Commands: type N TEXT, tap N, back, menu, outside, ok, cancel, offline, online, quit.
using System;
using Phone;

var api = "http://127.0.0.1:5080/";
var platform = "iOS";
for (var i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--api") api = args[i + 1];
    if (args[i] == "--platform") platform = args[i + 1];
}

var phone = new PhoneHost(api, platform);
Console.WriteLine(phone.Screen);
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    if (line.Trim().Length == 0)
        continue;
    Console.WriteLine("> " + line);
    try
    {
        Console.WriteLine(phone.Command(line));
    }
    catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is IndexOutOfRangeException || ex is InvalidCastException)
    {
        Console.WriteLine("?? " + ex.Message);
    }
}
