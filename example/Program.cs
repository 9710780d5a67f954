// The start: builds the level scene, switches it on and reads commands from standard input.
using System;
using UnityEngine;

var level = Level.Build();
level.Start();
Engine.Run(Engine.Step);
Console.WriteLine("Level " + level.Manager.CurrentLevel + " started. Commands: wait S, status, buy K, worker, closestore, upgrade, soldier K, up, close, "
    + "speed, pause, resume, next, endtutorial, drag X Y, pan A, quit");
string line;
while ((line = Console.ReadLine()) != null && level.Do(line.Trim()))
{
}
