// The example host: loads the scene that the first argument names, then reads commands from
// standard input, one a line (see README.md).
using UnityEngine;

string scene = args.Length > 0 ? args[0] : "";
GameObject root = Scenes.Load(scene, args.Length > 1 ? args[1] : null);
if (root == null)
{
    System.Console.Error.WriteLine("usage: SCENE [ARG], SCENE one of missiles, ads, sauce, crosspromo, mixpanel");
    return 2;
}
string line;
while ((line = System.Console.ReadLine()) != null)
{
    line = line.Trim();
    try
    {
        if (line.Length > 0 && !Commands.Run(scene, root, line))
            System.Console.WriteLine("unknown command: " + line);
    }
    catch (System.Exception e)
    {
        // As the engine does, an exception is logged and the scene goes on.
        System.Console.WriteLine(e.GetType().Name + ": " + e.Message);
    }
}
return 0;
