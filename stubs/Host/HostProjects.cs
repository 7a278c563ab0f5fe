// Part of the stand-in of the host program: the file manager and the design projects. The active project starts as
// the host's default project (no project file); a project file added is read as JSON:
// { "workspace": "...", "libraries": [ { "name": ..., "path": ... } ], "workgroups": [ ... ] }.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Inventor;
using Newtonsoft.Json.Linq;

namespace Host
{
    public class HostFileManager : FileManager
    {
        public ObjectTypeEnum Type => ObjectTypeEnum.kApplicationObject;

        /// <summary>
        /// A .dwg file is the host's own when it is a model file of a drawing.
        /// </summary>
        public bool IsInventorDWG(string FullFileName)
        {
            if (!File.Exists(FullFileName) || !FullFileName.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            try
            {
                return (string)JObject.Parse(File.ReadAllText(FullFileName))["type"] == "drawing";
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class HostDesignProjectManager : DesignProjectManager
    {
        public HostDesignProjectManager()
        {
            Projects = new HostDesignProjects(this);
            Active = new HostDesignProject(this, "");
            Projects.Items.Add(Active);
        }

        public ObjectTypeEnum Type => ObjectTypeEnum.kApplicationObject;

        public HostDesignProjects Projects { get; }

        public DesignProjects DesignProjects => Projects;

        public HostDesignProject Active { get; set; }

        public DesignProject ActiveDesignProject => Active;
    }

    public class HostDesignProjects : DesignProjects
    {
        private readonly HostDesignProjectManager manager;

        public HostDesignProjects(HostDesignProjectManager manager)
        {
            this.manager = manager;
        }

        public List<HostDesignProject> Items { get; } = new List<HostDesignProject>();

        public DesignProject AddExisting(string FullFileName)
        {
            var project = new HostDesignProject(manager, FullFileName);
            if (File.Exists(FullFileName))
            {
                JObject json = JObject.Parse(File.ReadAllText(FullFileName));
                project.WorkspacePath = (string)json["workspace"] ?? "";
                project.Libraries.Items.AddRange(Paths(json["libraries"]));
                project.Workgroups.Items.AddRange(Paths(json["workgroups"]));
            }
            Items.Add(project);
            return project;
        }

        private static IEnumerable<HostProjectPath> Paths(JToken json) =>
            (json ?? new JArray()).Select(p => new HostProjectPath((string)p["name"], (string)p["path"]));

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    public class HostDesignProject : DesignProject
    {
        private readonly HostDesignProjectManager manager;

        public HostDesignProject(HostDesignProjectManager manager, string fullFileName)
        {
            this.manager = manager;
            FullFileName = fullFileName;
        }

        public ObjectTypeEnum Type => ObjectTypeEnum.kApplicationObject;

        public string FullFileName { get; }

        public HostProjectPaths Libraries { get; } = new HostProjectPaths();

        public HostProjectPaths Workgroups { get; } = new HostProjectPaths();

        public ProjectPaths LibraryPaths => Libraries;

        public ProjectPaths WorkgroupPaths => Workgroups;

        public string WorkspacePath { get; set; } = "";

        /// <summary>
        /// The project leaves the host's list; the active project cannot.
        /// </summary>
        public void Remove()
        {
            if (manager.Active == this)
            {
                throw new InvalidOperationException("The active project cannot be removed.");
            }
            manager.Projects.Items.Remove(this);
        }
    }

    public class HostProjectPaths : ProjectPaths
    {
        public List<HostProjectPath> Items { get; } = new List<HostProjectPath>();

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class HostProjectPath : ProjectPath
    {
        public HostProjectPath(string name, string path)
        {
            Name = name;
            Path = path;
        }

        public string Name { get; }

        public string Path { get; }
    }
}
