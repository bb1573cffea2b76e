/*
 * The start: scene 0 first, then one command a line from standard input until its end or until
 * the game quits.
 */
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Commands.Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Commands.Run(line);
	}
}
