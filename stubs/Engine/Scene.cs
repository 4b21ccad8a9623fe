// Stand-in for the game's C++ engine (not here): its scenes, read from a plain text file of the stand-in's own
// (not the game's .scn format). A line a statement; '#' starts a comment:
//   scene Level1.scn                   the scene's name, what SceneManager.GetSceneName() answers
//   deltaTime 0.02                     the fixed frame time (1/60 s unless given)
//   entity Player1 [inactive]          an entity; the lines below it give its components and scripts
//   RigidBody useGravity=true mass=1   a component (Transform, RigidBody, BoxCollider, SpriteComponent,
//                                      AnimationComponent, CameraComponent, ParticleComponent, UIComponent,
//                                      AudioComponent) with its starting values; every entity has a Transform
//   script PlayerBehaviour Guard1=G1   a script by class name, with its public fields
//   m_killZoneOffset=1,0               a line of name=value goes on with the last component or script
// Values: numbers, true/false, enum and Keycode names (PE_KEY_ may be left out), vectors as x,y (or x,y,z),
// entities by name, arrays of entities as names joined by commas.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using CSharpScripts.ManagedCodes;

namespace EngineStandIn
{
    public class EntityData
    {
        public uint ID;
        public string Name;
        public bool Active = true;
        public Entity Handle;
        public readonly Dictionary<string, ComponentData> Components = new Dictionary<string, ComponentData>();
        public readonly List<MonoBehaviour> Scripts = new List<MonoBehaviour>();
        public readonly List<GCHandle> ScriptHandles = new List<GCHandle>();

        public T Get<T>() where T : ComponentData
        {
            return Components.Values.OfType<T>().FirstOrDefault();
        }

        public T Script<T>() where T : MonoBehaviour
        {
            return Scripts.OfType<T>().FirstOrDefault();
        }
    }

    public class Scene
    {
        public string Name;
        public string Path;
        public double DeltaTime = 1.0 / 60.0;
        public readonly List<EntityData> Entities = new List<EntityData>();

        static uint nextID = 1;

        public EntityData Find(string name)
        {
            return Entities.FirstOrDefault(e => e.Name == name);
        }

        public EntityData Find(uint id)
        {
            return Entities.FirstOrDefault(e => e.ID == id);
        }

        public static ComponentData NewComponent(string typeName)
        {
            Type type = Type.GetType("EngineStandIn." + typeName + "Data");
            return type == null ? null : (ComponentData)Activator.CreateInstance(type);
        }

        // Reads the scene and creates its scripts with their fields set; Init() is the engine's to call.
        public static Scene Load(string path)
        {
            Scene scene = new Scene { Path = path, Name = System.IO.Path.GetFileName(path) };
            var fields = new List<Tuple<object, string, int>>(); // target, name=value, line
            EntityData entity = null;
            object last = null;
            string[] lines = File.ReadAllLines(path);
            for (int n = 1; n <= lines.Length; ++n)
            {
                string[] words = lines[n - 1].Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                int first = 1;
                switch (words[0])
                {
                    case "scene":
                        scene.Name = words[1];
                        continue;
                    case "deltaTime":
                        scene.DeltaTime = double.Parse(words[1], CultureInfo.InvariantCulture);
                        continue;
                    case "entity":
                        entity = new EntityData { ID = nextID++, Name = words[1], Active = !words.Contains("inactive") };
                        entity.Handle = new Entity(entity.ID);
                        entity.Components["Transform"] = new TransformData();
                        scene.Entities.Add(entity);
                        last = entity.Components["Transform"];
                        continue;
                }
                if (entity == null)
                    throw new FormatException(path + ":" + n + ": '" + words[0] + "' before any entity");
                if (words[0] == "script")
                {
                    Type type = typeof(MonoBehaviour).Assembly.GetTypes()
                        .FirstOrDefault(t => t.Name == words[1] && typeof(MonoBehaviour).IsAssignableFrom(t));
                    if (type == null)
                        throw new FormatException(path + ":" + n + ": no script class " + words[1]);
                    MonoBehaviour script = (MonoBehaviour)Activator.CreateInstance(type);
                    script.entity = entity.Handle;
                    entity.Scripts.Add(script);
                    entity.ScriptHandles.Add(GCHandle.Alloc(script));
                    last = script;
                    first = 2;
                }
                else if (!words[0].Contains("="))
                {
                    if (!entity.Components.ContainsKey(words[0]))
                        entity.Components[words[0]] = NewComponent(words[0]) ?? throw new FormatException(path + ":" + n + ": no component " + words[0]);
                    last = entity.Components[words[0]];
                }
                else
                    first = 0;
                foreach (string word in words.Skip(first))
                    fields.Add(Tuple.Create(last, word, n));
            }
            // fields last, once every entity that they may name exists
            foreach (var field in fields)
            {
                string[] pair = field.Item2.Split(new[] { '=' }, 2);
                FieldInfo info = field.Item1.GetType().GetField(pair[0], BindingFlags.Public | BindingFlags.Instance);
                if (info == null || pair.Length < 2)
                    throw new FormatException(path + ":" + field.Item3 + ": no public field " + field.Item2 + " in " + field.Item1.GetType().Name);
                info.SetValue(field.Item1, scene.Parse(info.FieldType, pair[1], path + ":" + field.Item3));
            }
            return scene;
        }

        object Parse(Type type, string text, string where)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            string[] parts = text.Split(',');
            if (type == typeof(Entity))
                return (Find(text) ?? throw new FormatException(where + ": no entity " + text)).Handle;
            if (type == typeof(Entity[]))
                return parts.Select(p => (Entity)Parse(typeof(Entity), p, where)).ToArray();
            if (type == typeof(Vector2D))
                return new Vector2D(float.Parse(parts[0], c), float.Parse(parts[1], c));
            if (type == typeof(Vector3D))
                return new Vector3D(float.Parse(parts[0], c), float.Parse(parts[1], c), float.Parse(parts[2], c));
            if (type == typeof(Keycode) && !text.StartsWith("PE_KEY_"))
                text = "PE_KEY_" + text;
            if (type.IsEnum)
                return Enum.Parse(type, text);
            return Convert.ChangeType(text, type, c);
        }

        public static string Format(object value)
        {
            switch (value)
            {
                case null: return "null";
                case float f: return f.ToString("0.####", CultureInfo.InvariantCulture);
                case double d: return d.ToString("0.####", CultureInfo.InvariantCulture);
                case Vector2D v: return "(" + Format(v.x) + ", " + Format(v.y) + ")";
                case Vector3D v: return "(" + Format(v.x) + ", " + Format(v.y) + ", " + Format(v.z) + ")";
                case Entity e: return Engine.Current?.Scene.Find(e.ID)?.Name ?? "#" + e.ID;
                case Entity[] a: return "[" + string.Join(", ", a.Select(Format)) + "]";
                default: return value.ToString();
            }
        }

        // one line: the entity's active flag, each component's fields, each script's public fields
        public static string Describe(EntityData entity)
        {
            var parts = new List<string> { entity.Name + " active=" + entity.Active };
            foreach (var pair in entity.Components)
                parts.Add(pair.Key + "{" + Fields(pair.Value) + "}");
            foreach (MonoBehaviour script in entity.Scripts)
                parts.Add(script.GetType().Name + "{" + Fields(script) + "}");
            return string.Join(" ", parts);
        }

        static string Fields(object target)
        {
            return string.Join(" ", target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Select(f => f.Name + "=" + Format(f.GetValue(target))));
        }
    }
}
