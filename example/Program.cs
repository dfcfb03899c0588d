// Starts the console: the judge server stand-in on a free loopback port (armors to report as
// moduleId:lifeState arguments), the scene, and App's connection; then one host command a line
// from stdin, until stdin ends.
using System;

using JudgeServer server = new JudgeServer(0, JudgeServer.ParseArmors(args));
Host.Start("localhost", server.Port);
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim().Length > 0)
    {
        Host.Run(line.Trim());
    }
}
