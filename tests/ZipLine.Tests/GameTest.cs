namespace ZipLine.Tests
{
    using System;
    using System.IO;
    using System.Reflection;
    using UnityEngine;

    /// <summary>Starts the game as the host does, with its save in a fresh folder, and plays typed commands.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "zipline-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Directory.CreateDirectory(dataPath);
            Engine.PersistentDataPath = dataPath;
            UnityEngine.Random.InitState(1);
        }

        public void Dispose()
        {
            Directory.Delete(dataPath, true);
        }

        /// <summary>Writes the save file (JSON) when given, then starts the game.</summary>
        protected void Start(string save = null)
        {
            if (save != null) File.WriteAllText(Path.Combine(dataPath, "save.json"), save);
            Game.Setup();
        }

        /// <summary>Plays commands separated by ';' and returns what they printed.</summary>
        protected static string Play(string commands)
        {
            var output = new StringWriter();
            foreach (var line in commands.Split(';')) Game.Execute(line.Trim(), output);
            return output.ToString();
        }

        protected string Saved { get { return File.ReadAllText(Path.Combine(dataPath, "save.json")); } }

        /// <summary>A field of a game object that the game keeps to itself.</summary>
        protected static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
        }
    }
}
