// The start: plays the Unity host's part. Each typed line is a tap (NAME) or a message (NAME METHOD [ARG]);
// after it one frame runs and the screen is shown.
var game = new Game();
Console.WriteLine(game.Screen());
// Stops at end of input, where ReadLine gives null.
for (string line; (line = Console.ReadLine()) != null;)
{
    game.Step(line);
    Console.WriteLine(game.Screen());
}
