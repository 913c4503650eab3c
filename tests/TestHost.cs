using System;
using System.Reflection;
using Host;
using LormeTix.Services;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Boots the host in process as a fresh launch: the store and ad switches and the store's
    /// static controller are put back first, since they outlive a scene in one process.
    /// </summary>
    static class TestHost
    {
        public static GameHost Boot(int seed = 1)
        {
            StoreStandIn.StorePays = false;
            IronService.RewardedAvailable = true;
            foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            {
                typeof(IAPController).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            GameHost host = new GameHost(seed);
            host.Start();
            host.Wait(2);
            return host;
        }

        /// <summary>Boots to the main menu and closes the starter pack offer.</summary>
        public static GameHost Menu(int seed = 1)
        {
            GameHost host = Boot(seed);
            Assert.Equal("", host.Press("UIManager.PressedBackBtnBeginnerPack"));
            return host;
        }

        /// <summary>Plays the first round from the menu for two seconds, then ends it lost, as the revive countdown ends it.</summary>
        public static GameHost LoseFirstRound()
        {
            GameHost host = Menu();
            host.Press("UIManager.PressedTapToPlayMainPanel");
            host.Wait(2);
            UIManager.instance.OnLoseGame();
            Manager.instance.OnLoseGame();
            return host;
        }

        /// <summary>Launches the game again over the saved preferences, as the player reopening it.</summary>
        public static void Relaunch(this GameHost host)
        {
            Engine.Reset();
            SceneManager.LoadScene(0);
            host.Wait(2);
        }

        /// <summary>Reads a private field of a game object (declared on its type or a base type).</summary>
        public static T Private<T>(object target, string field)
        {
            Type type = target.GetType();
            while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic) == null)
            {
                type = type.BaseType;
            }
            return (T)type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>Runs the command lines and returns everything they printed.</summary>
        public static string Run(this GameHost host, params string[] lines)
        {
            string printed = "";
            foreach (string line in lines)
            {
                printed += host.Execute(line);
            }
            return printed;
        }
    }
}
