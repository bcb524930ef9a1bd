// Stands in for the WPF head's start (it cannot run here): reads typed commands from stdin and prints what the app shows.
using System;
using ObroZa.Host;

using var session = new HostSession();
Console.Write(session.Start());
while (!session.HasQuit)
{
    var line = Console.ReadLine();
    if (line == null)
        break;
    Console.Write(session.Send(line));
}
