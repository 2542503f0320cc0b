// The start: the Unity player's part and no more. It brings up the ad-info server stand-in that
// AppConst.AdUrl points at, makes the first scene's object, runs frames at 30 a second (a second of
// them before each typed line, and after the last) and takes each typed line as a tap:
// "<object name> <method> [args]" calls a public method of a component of that active object;
// "pause" / "resume" send the app to the background and back.
using System;
using System.Reflection;
using System.Threading;
using UnityEngine;

AdInfoServer.Start(new Uri(AppConst.AdUrl).GetLeftPart(UriPartial.Authority) + "/");
new GameObject("GameManager").AddComponent<GameManager>();
while (true)
{
    for (int i = 0; i < 30; i++)
    {
        Host.Step();
        Thread.Sleep(1000 / 30);
    }
    string line = Console.ReadLine();
    if (line == null)
    {
        break;
    }
    Tap(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
}

static void Tap(string[] words)
{
    if (words.Length == 1 && (words[0] == "pause" || words[0] == "resume"))
    {
        Host.Pause(words[0] == "pause");
        return;
    }
    GameObject target = words.Length < 2 ? null : GameObject.Find(words[0]);
    foreach (MonoBehaviour component in target == null ? new MonoBehaviour[0] : target.GetComponents<MonoBehaviour>())
    {
        MethodInfo method = Array.Find(component.GetType().GetMethods(), m => m.Name == words[1] && m.GetParameters().Length == words.Length - 2);
        if (method != null)
        {
            try
            {
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = new object[parameters.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    Type type = parameters[i].ParameterType;
                    args[i] = type.IsEnum ? Enum.Parse(type, words[i + 2]) : Convert.ChangeType(words[i + 2], type);
                }
                method.Invoke(component, args);
            }
            catch (Exception e)
            {
                // As Unity does, the error is logged and the game goes on.
                Console.Error.WriteLine(e is TargetInvocationException ? e.InnerException : e);
            }
            return;
        }
    }
    Console.WriteLine("No tap: '<active object> <public method> [args]', 'pause' or 'resume'");
}
