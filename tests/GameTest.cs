using System;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A fresh engine and PlayerPrefs file for each test, driven through the example's commands;
    /// a test fails when an exception was caught in a message.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        readonly StringWriter output = new StringWriter();
        readonly Commands commands;

        protected GameTest() { commands = new Commands(output); }

        /// <summary>Boots scene 0 with these saved ints and waits until scene 1 is up.</summary>
        protected void Start(params (string key, int value)[] saved)
        {
            Boot.Start(prefs);
            UnityEngine.Random.InitState(7);
            foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
            Run("wait 3");
        }

        /// <summary>Runs the commands and returns what they printed.</summary>
        protected string Run(params string[] lines)
        {
            int from = output.GetStringBuilder().Length;
            foreach (string line in lines) commands.Execute(line);
            return output.ToString().Substring(from);
        }

        protected static GameObject Find(string name) => GameObject.Find(name);
        protected static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();
        protected static string TextOf(string name) => Get<Text>(name).text;
        protected static string L(string key) => LocalizationManager.instance.GetLocalizedValue(key);

        public void Dispose()
        {
            File.Delete(prefs);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
