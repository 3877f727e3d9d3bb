// The start: builds the scene and plays the commands read from standard input, one a line.
// An argument N makes the editor's Debug object active with LEVEL N.
using System;

public static class Program
{
    public static void Main(string[] _args)
    {
        Scene scene = Scene.Build(_args.Length > 0 ? int.Parse(_args[0]) : 0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            scene.Run(line);
        }
    }
}
