// Starts a game (default: Thing-in-Itself's Menu) and reads the player's commands from standard input.
using System;

Game game = new Game(Console.Out);
game.Start(args.Length > 0 ? string.Join(" ", args) : "Menu");
string line;
while ((line = Console.ReadLine()) != null && game.Run(line)) { }
