// The start: builds the scene, runs its first frame, then takes one command a line from standard
// input and prints the screen after each (see README).
using System;
using UnityEngine;

var scene = Scene.Build();
Engine.Step();
Console.WriteLine(Scene.Show());
for (string line; (line = Console.ReadLine()) != null;)
{
    if (line.Trim() == "") continue;
    Console.WriteLine("> " + line);
    try
    {
        scene.Do(line);
    }
    catch (Exception e)
    {
        Console.WriteLine((e.InnerException ?? e).Message);
    }
    Console.WriteLine(Scene.Show());
}
