// Stand-in for Mad Level Manager (a store asset, namespace MadLevelManager): loads levels by name
// from the game's own level list, Resources/levels.txt, and keeps which are completed in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace MadLevelManager
{
    public static class MadLevel
    {
        public enum Type { Other, Level }

        public static string arguments = "";
        public static string currentLevelName;
        public static string currentGroupName;
        static MadLevelConfiguration configuration;

        public static MadLevelConfiguration activeConfiguration
        {
            get { return configuration ?? (configuration = MadLevelConfiguration.Load()); }
        }

        // The game's configuration has no extensions, so there is never one to continue.
        public static bool hasExtension { get { return false; } }
        public static bool CanContinue() { return false; }
        public static void Continue() { }

        public static void LoadLevelByName(string levelName)
        {
            var level = activeConfiguration.FindLevelByName(levelName);
            if (level == null)
            {
                Debug.LogError("No level named " + levelName);
                return;
            }
            currentLevelName = level.name;
            currentGroupName = activeConfiguration.groups[level.groupId].name;
            arguments = level.arguments;
            Application.LoadLevel(level.sceneName);
        }

        public static bool HasNextInGroup(Type type) { return NextInGroup(type) != null; }

        public static void LoadNextInGroup(Type type) { LoadLevelByName(NextInGroup(type).name); }

        static MadLevelConfiguration.Level NextInGroup(Type type)
        {
            var current = activeConfiguration.FindLevelByName(currentLevelName);
            return activeConfiguration.levels.FirstOrDefault(l => l.groupId == current.groupId && l.type == type && l.order > current.order);
        }
    }

    public class MadLevelConfiguration
    {
        public class Group
        {
            public int id;
            public string name;
        }

        public class Level
        {
            public string name;
            public MadLevel.Type type;
            public int order;
            public int groupId;
            public string sceneName;
            public string arguments;
        }

        public readonly List<Level> levels = new List<Level>();
        public readonly List<Group> groups = new List<Group>();

        public Level FindLevelByName(string levelName) { return levels.FirstOrDefault(l => l.name == levelName); }

        public Group FindGroupByName(string groupName) { return groups.FirstOrDefault(g => g.name == groupName); }

        /// <summary>A line a level after the header: group,name,type,scene,arguments, in order.</summary>
        internal static MadLevelConfiguration Load()
        {
            var configuration = new MadLevelConfiguration();
            foreach (var line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "levels.txt")).Skip(1))
            {
                string[] cells = line.Split(',');
                var group = configuration.FindGroupByName(cells[0]);
                if (group == null)
                    configuration.groups.Add(group = new Group { id = configuration.groups.Count, name = cells[0] });
                configuration.levels.Add(new Level
                {
                    groupId = group.id,
                    name = cells[1],
                    type = (MadLevel.Type)Enum.Parse(typeof(MadLevel.Type), cells[2]),
                    sceneName = cells[3],
                    arguments = cells[4],
                    order = configuration.levels.Count
                });
            }
            return configuration;
        }
    }

    public static class MadLevelProfile
    {
        public static void SetCompleted(string levelName, bool completed) { PlayerPrefs.SetInt(levelName + " completed", completed ? 1 : 0); }

        public static bool IsCompleted(string levelName) { return PlayerPrefs.GetInt(levelName + " completed") == 1; }
    }
}
