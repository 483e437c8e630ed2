/*
 * Builds the game, then echoes and runs each console line until input ends.
 */
using System;

Host.Build();
Console.WriteLine(Host.Do("wait 0"));
for (string line; (line = Console.ReadLine()) != null;)
{
	Console.WriteLine("> " + line);
	Console.WriteLine(Host.Do(line));
}
