// Starts the game: scene 0 first, then a line of standard input a frame (see Host.Play).
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.Load();
        Console.WriteLine(Host.Status());
        for (string line; !Application.quitting && (line = Console.ReadLine()) != null;)
            Console.WriteLine(Host.Play(line));
    }
}
