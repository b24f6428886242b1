// Stand-in for the phone: starts the Android head the way Android does, then takes typed commands
// (see Phone.Run) and prints the screen after each.
using System;
using System.IO;
using Device;

string server = null, storage = Path.Combine(Path.GetTempPath(), "AltaTixDevice");
for (var i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--server") server = args[i + 1];
    else if (args[i] == "--storage") storage = args[i + 1];
}

var phone = new Phone(storage, server == null ? null : new Uri(server));
phone.Start();
Console.WriteLine(phone.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line.Length == 0) continue;
    if (line == "quit") break;
    try
    {
        phone.Run(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("! " + e.Message);
    }
    Console.WriteLine(phone.Screen());
}
