// Starts the game and feeds it commands from a script file or from standard input, one a line.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        var host = new Host(Console.Out);
        host.Start();
        using (TextReader script = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
            host.Run(script);
    }
}
