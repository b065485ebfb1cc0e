// Starts the game on the engine stand-in and runs frames of 1/30 s for the given game time.
using System.Globalization;
using UnityEngine;

float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10;
Boot.Build();
for (int frame = 0; frame < seconds * 30; frame++)
    Engine.Step(1 / 30f);
