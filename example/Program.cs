// The example host: `dotnet run --project example -- SEED`, then commands typed or piped in, one a line.
using System;
using UnityEngine;

Host.NewGame(args.Length > 0 ? int.Parse(args[0]) : null);
string line;
while (!Application.quitCalled && (line = Console.ReadLine()) != null) {
	if (line.Trim().Length == 0) {
		continue;
	}
	var printed = Host.Run(line);
	if (printed == null) {
		Console.Error.WriteLine("not a command: " + line);
		continue;
	}
	printed.ForEach(Console.WriteLine);
}
