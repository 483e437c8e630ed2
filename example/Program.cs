using System;

Host.Build();
Console.WriteLine(Host.State());
for (string line; (line = Console.ReadLine()) != null;)
{
	if (line.Trim().Length > 0)
	{
		Console.WriteLine("> " + line);
		Console.WriteLine(Host.Do(line));
	}
}
