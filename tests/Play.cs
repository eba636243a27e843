using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, on a fresh copy of its data, and plays typed commands.
/// </summary>
public abstract class Play : IDisposable
{
    private readonly StringWriter m_Output = new StringWriter();
    private readonly TextWriter m_Console = Console.Out;

    protected Play()
    {
        Console.SetOut(m_Output);
        Scenes.Register();
        string data = Directory.CreateTempSubdirectory().FullName;
        foreach (string folder in Directory.GetDirectories(Path.Combine(Application.dataPath, "Resources")))
        {
            string copy = Directory.CreateDirectory(Path.Combine(data, "Resources", Path.GetFileName(folder))).FullName;
            foreach (string file in Directory.GetFiles(folder, "*.json"))
            {
                File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
            }
        }
        Application.dataPath = data;
        foreach (string input in Program.Inputs)
        {
            Host.SetInput(input, 0);
        }
        Host.RegisterScene("Empty", () => { });
        Host.LoadScene("Empty");
        // One frame, so that no input held by an earlier test counts as held before.
        Host.Step();
    }

    public void Dispose() => Console.SetOut(m_Console);

    protected string Output => m_Output.ToString();

    protected static void Run(params string[] a_Commands)
    {
        foreach (string command in a_Commands)
        {
            Program.Run(command);
        }
    }

    /// <summary>
    /// The first scene object, active or not, whose path ends with a_Path, as "Mop/Info".
    /// </summary>
    protected static GameObject Find(string a_Path) => Host.SceneObjects().FirstOrDefault(o => ("/" + PathOf(o)).EndsWith("/" + a_Path));

    protected static T Find<T>(string a_Path) => Find(a_Path).GetComponent<T>();

    private static string PathOf(GameObject a_Object) =>
        a_Object.transform.parent == null ? a_Object.name : PathOf(a_Object.transform.parent.gameObject) + "/" + a_Object.name;

    protected static T The<T>() where T : Component => Host.SceneObjects().Select(o => o.GetComponent<T>()).First(c => c != null);
}
