// Starts the app as the engine would: builds the scene, lets frames pass until the feeds have
// loaded, then takes typed taps from standard input, one a line, until quit.
using System;

Scene scene = new Scene();
scene.Settle();
Console.WriteLine("Ready: type a tap (object method [argument]), frames N, show, ok or quit.");
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
	scene.Command(line);
}
