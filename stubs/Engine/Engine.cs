// Stand-in for the game's C++ engine (not here): it runs the scripts of CSharpScripts.dll on a scene, frame by frame,
// as the engine did: Init() of every script once, then each frame that frame's keys, Update() of each script of each
// active entity in scene order, and, unless SceneManager.isPaused, physics, contacts and animations.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CSharpScripts.ManagedCodes;

namespace EngineStandIn
{
    public enum Contact { OnTriggerEnter, OnTriggerStay, OnTriggerExit, OnCollisionEnter, OnCollisionStay, OnCollisionExit }

    // Which pairs of entities are in contact: what began, goes on and ended in the last physics step. A contact is a
    // trigger contact while either box is a trigger: one that goes on while a box turns into a trigger stays, as a trigger.
    public class Contacts
    {
        Dictionary<Tuple<uint, uint>, bool> previous = new Dictionary<Tuple<uint, uint>, bool>(); // (low, high) id: trigger
        Dictionary<Tuple<uint, uint>, bool> current = new Dictionary<Tuple<uint, uint>, bool>();

        public static Tuple<uint, uint> Key(uint a, uint b)
        {
            return Tuple.Create(Math.Min(a, b), Math.Max(a, b));
        }

        public void Step(Dictionary<Tuple<uint, uint>, bool> now)
        {
            previous = current;
            current = now;
        }

        public bool Has(Contact kind, uint a, uint b)
        {
            bool trigger = kind <= Contact.OnTriggerExit, was, now;
            var key = Key(a, b);
            bool before = previous.TryGetValue(key, out was), touching = current.TryGetValue(key, out now);
            switch (kind)
            {
                case Contact.OnTriggerEnter: case Contact.OnCollisionEnter: return touching && !before && now == trigger;
                case Contact.OnTriggerStay: case Contact.OnCollisionStay: return touching && before && now == trigger;
                default: return before && !touching && was == trigger;
            }
        }
    }

    // The keys held over which frames, and the entities to print after which frames. A line a statement:
    //   1-60 hold RIGHT        keys (Keycode names; PE_KEY_ may be left out) held over frames 1 to 60
    //   61 hold UP X           held in frame 61 alone
    //   10-100/10 print Player1 Guard1    entities' state printed after frames 10, 20, ... 100
    //   frames 200             how many frames the run lasts (else up to the last frame named)
    public class Keys
    {
        readonly Dictionary<int, HashSet<short>> held = new Dictionary<int, HashSet<short>>();
        public readonly Dictionary<int, List<string>> Prints = new Dictionary<int, List<string>>();
        public int Frames;

        public static Keys Parse(string text)
        {
            Keys keys = new Keys();
            foreach (string line in text.Split('\n'))
            {
                string[] words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "frames")
                {
                    keys.Frames = int.Parse(words[1]);
                    continue;
                }
                string[] range = words[0].Split('/');
                string[] ends = range[0].Split('-');
                int from = int.Parse(ends[0]), to = int.Parse(ends[ends.Length - 1]), step = range.Length > 1 ? int.Parse(range[1]) : 1;
                for (int frame = from; frame <= to; frame += step)
                {
                    foreach (string word in words.Skip(2))
                    {
                        if (words[1] == "print")
                            keys.Add(keys.Prints, frame).Add(word);
                        else if (words[1] == "hold")
                            keys.Add(keys.held, frame).Add((short)(Keycode)Enum.Parse(typeof(Keycode), word.StartsWith("PE_KEY_") ? word : "PE_KEY_" + word));
                        else
                            throw new FormatException("keys: '" + words[1] + "' is neither hold nor print: " + line);
                    }
                    keys.Frames = Math.Max(keys.Frames, frame);
                }
            }
            return keys;
        }

        T Add<T>(Dictionary<int, T> map, int frame) where T : new()
        {
            if (!map.ContainsKey(frame))
                map[frame] = new T();
            return map[frame];
        }

        public bool Held(int frame, short key)
        {
            return held.ContainsKey(frame) && held[frame].Contains(key);
        }
    }

    public class Engine
    {
        public const float Gravity = -9.8f;

        public static Engine Current;

        public Scene Scene;
        public Keys Keys = new Keys();
        public Contacts Contacts = new Contacts();
        public int Frame;
        public bool Ended;
        public readonly List<string> Lines = new List<string>();
        public TextWriter Out;

        string nextScene;
        bool exit;

        // A new run: the scripts' static state (SceneManager.isPaused, prevSceneName, the volumes) starts over,
        // as in a new process.
        public Engine(TextWriter output = null)
        {
            Natives.Register();
            Out = output;
            Current = this;
            foreach (Type type in typeof(MonoBehaviour).Assembly.GetTypes())
                if (type.TypeInitializer != null && !type.ContainsGenericParameters)
                    type.TypeInitializer.Invoke(null, null);
        }

        public void Print(string line)
        {
            line = "[" + Frame + "] " + line;
            Lines.Add(line);
            Out?.WriteLine(line);
        }

        public string NameOf(uint id)
        {
            return Scene.Find(id)?.Name ?? "#" + id;
        }

        public EntityData Find(string name)
        {
            return Scene.Find(name);
        }

        public void ChangeScene(string name)
        {
            nextScene = name;
        }

        public void ExitApplication()
        {
            Print("ExitApplication");
            exit = true;
        }

        // Loads the scene and calls every script's Init(), before any Update().
        public void Load(string path)
        {
            if (Scene != null)
                foreach (EntityData entity in Scene.Entities)
                    entity.ScriptHandles.ForEach(handle => handle.Free());
            Contacts = new Contacts();
            Scene = Scene.Load(path);
            Print("scene " + Scene.Name + " from " + path);
            foreach (EntityData entity in Scene.Entities.ToList())
                foreach (MonoBehaviour script in entity.Scripts)
                    Guard(entity, script, "Init", script.Init);
        }

        void Guard(EntityData entity, MonoBehaviour script, string method, Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
                Print("exception in " + script.GetType().Name + "." + method + " on " + entity.Name + ": " + e.GetType().Name + ": " + e.Message.Replace('\n', ' ') + " " + at);
            }
        }

        // One frame; false once the run has ended.
        public bool Step()
        {
            if (Ended)
                return false;
            ++Frame;
            foreach (EntityData entity in Scene.Entities.ToList())
                if (entity.Active)
                    foreach (MonoBehaviour script in entity.Scripts.ToList())
                        Guard(entity, script, "Update", script.Update);
            if (!SceneManager.isPaused)
            {
                Physics();
                Touch();
                Animate();
            }
            if (Keys.Prints.ContainsKey(Frame))
                foreach (string name in Keys.Prints[Frame])
                    Print(Find(name) == null ? "no entity " + name : Scene.Describe(Find(name)));
            if (exit)
                Ended = true;
            else if (nextScene != null)
            {
                string name = nextScene;
                nextScene = null;
                Print("ChangeScene \"" + name + "\"");
                string path = SceneFile(name);
                if (path == null)
                {
                    Print("no scene file for \"" + name + "\" beside " + Scene.Path + ": the run ends");
                    Ended = true;
                }
                else
                    Load(path);
            }
            return !Ended;
        }

        // the scene file beside the current one whose 'scene' line names it
        string SceneFile(string name)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(Scene.Path));
            return Directory.GetFiles(folder, "*.scene").FirstOrDefault(file => File.ReadLines(file)
                .Select(line => line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .Any(words => words.Length > 1 && words[0] == "scene" && words[1] == name));
        }

        public void Run(string scenePath, Keys keys)
        {
            Keys = keys;
            Load(scenePath);
            while (Frame < Keys.Frames && Step())
            {
            }
            if (!Ended)
                Print("end of the keys: the run ends");
        }

        static bool On(ComponentData component)
        {
            return component != null && component.active;
        }

        IEnumerable<EntityData> Bodies()
        {
            return Scene.Entities.Where(e => e.Active && On(e.Get<RigidBodyData>()));
        }

        // velocity += (force / mass + gravity) dt, force back to zero, translate += velocity dt; then a body's solid box
        // is pushed out of the solid box of an entity without a body, along the shorter axis, and stops on that axis.
        void Physics()
        {
            float dt = (float)Scene.DeltaTime;
            foreach (EntityData entity in Bodies())
            {
                RigidBodyData body = entity.Get<RigidBodyData>();
                Vector2D acceleration = body.force / body.mass;
                if (body.useGravity)
                    acceleration.y += Gravity;
                body.velocity += acceleration * dt;
                body.force = Vector2D.zero();
                entity.Get<TransformData>().translate += body.velocity * dt;
            }
            var walls = Scene.Entities.Where(e => Solid(e) && !On(e.Get<RigidBodyData>())).ToList();
            foreach (EntityData entity in Bodies().Where(Solid))
            {
                foreach (EntityData wall in walls)
                {
                    Vector2D center, half, wallCenter, wallHalf;
                    Box(entity, out center, out half);
                    Box(wall, out wallCenter, out wallHalf);
                    Vector2D d = center - wallCenter;
                    float overlapX = half.x + wallHalf.x - Math.Abs(d.x), overlapY = half.y + wallHalf.y - Math.Abs(d.y);
                    if (overlapX <= 0 || overlapY <= 0)
                        continue;
                    TransformData transform = entity.Get<TransformData>();
                    RigidBodyData body = entity.Get<RigidBodyData>();
                    if (overlapX < overlapY)
                    {
                        transform.translate.x += d.x < 0 ? -overlapX : overlapX;
                        body.velocity.x = 0;
                    }
                    else
                    {
                        transform.translate.y += d.y < 0 ? -overlapY : overlapY;
                        body.velocity.y = 0;
                    }
                }
            }
        }

        static bool HasBox(EntityData entity)
        {
            return entity.Active && On(entity.Get<BoxColliderData>());
        }

        static bool Solid(EntityData entity)
        {
            return HasBox(entity) && !entity.Get<BoxColliderData>().isTrigger;
        }

        static void Box(EntityData entity, out Vector2D center, out Vector2D half)
        {
            TransformData transform = entity.Get<TransformData>();
            BoxColliderData box = entity.Get<BoxColliderData>();
            center = transform.translate + box.offset;
            half = new Vector2D(Math.Abs(box.size.x * transform.scale.x) / 2, Math.Abs(box.size.y * transform.scale.y) / 2);
        }

        // every pair of active boxes that overlap or touch: a trigger contact when either box is a trigger
        void Touch()
        {
            var now = new Dictionary<Tuple<uint, uint>, bool>();
            var boxes = Scene.Entities.Where(HasBox).ToList();
            for (int i = 0; i < boxes.Count; ++i)
                for (int j = i + 1; j < boxes.Count; ++j)
                {
                    Vector2D a, aHalf, b, bHalf;
                    Box(boxes[i], out a, out aHalf);
                    Box(boxes[j], out b, out bHalf);
                    const float touching = 1e-4f;
                    if (Math.Abs(a.x - b.x) <= aHalf.x + bHalf.x + touching && Math.Abs(a.y - b.y) <= aHalf.y + bHalf.y + touching)
                        now[Contacts.Key(boxes[i].ID, boxes[j].ID)] = boxes[i].Get<BoxColliderData>().isTrigger || boxes[j].Get<BoxColliderData>().isTrigger;
                }
            Contacts.Step(now);
        }

        // a playing animation moves one frame a frame and wraps after its last
        void Animate()
        {
            foreach (EntityData entity in Scene.Entities.Where(e => e.Active))
            {
                AnimationComponentData anim = entity.Get<AnimationComponentData>();
                if (On(anim) && anim.is_playing)
                    anim.current_frame = anim.current_frame + 1 > anim.max_frame - 1 ? 0 : anim.current_frame + 1;
            }
        }
    }
}
