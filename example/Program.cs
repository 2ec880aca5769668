// The start: loads the scene "menu" (or the one named as argument) and plays the typed commands
// until quit, the end of input or Application.Quit.
using System;
using UnityEngine;

Scenes.Register();
Runtime.LoadLevel(args.Length > 0 ? args[0] : "menu");
Runtime.Frame();
Console.WriteLine("Scene " + Runtime.SceneName + ". Commands: " + Host.Commands);
string line;
while (!Runtime.Quitting && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
	string answer = Host.Run(line);
	if (answer.Length > 0) Console.WriteLine(answer);
}
