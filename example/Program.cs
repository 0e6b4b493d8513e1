// The start: loads the scene, then takes one command a line from standard input and prints the
// status after each. --offline makes Play Games sign-in refuse.
using System;
using System.Linq;

var scene = new Scene(args.Contains("--offline"));
Console.WriteLine(scene.Status());

for (string line; (line = Console.ReadLine()) != null;)
    Console.WriteLine(scene.Run(line));
