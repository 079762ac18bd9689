// The start: plays the engine's part (see Host) and reads one command a line until the input ends
// or the game quits. PlayerPrefs.txt is kept in the working folder.
using System;
using System.IO;
using UnityEngine;

Host.Start(Directory.GetCurrentDirectory());
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
    Host.Run(line);
