/*
 * Starts the game: boots Main with the options given (for example --Publisher Steam --CheatMode
 * true), then reads one command a line from standard input and prints what the game did after each.
 */
using System;

Launcher.Boot(Launcher.ReadConfig(args));
Launcher.Print();
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim() == "" || line.StartsWith("#")) continue;
    Console.WriteLine("> " + line);
    try { Launcher.Do(line); }
    catch (Exception e) { Console.WriteLine("! " + (e.InnerException ?? e).Message); }
    Launcher.Print();
}
