// A stand-in for the Unity engine, which can't run here: the scene's objects and a plain 2D frame
// loop that calls the scripts. The host registers its scenes, loads one and calls Frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static bool running = true;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static int sceneToLoad = -1;
        static float fixedTime;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // One frame of the given real time: a pending scene load, the fixed steps with physics,
        // Update, then the objects destroyed during the frame leave the scene.
        public static void Frame(float seconds)
        {
            if (sceneToLoad >= 0)
            {
                objects.Clear();
                contacts.Clear();
                int index = sceneToLoad;
                sceneToLoad = -1;
                scenes[index]();
            }
            Time.deltaTime = seconds * Time.timeScale;
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                foreach (MonoBehaviour behaviour in StartNew())
                    Call(behaviour, "FixedUpdate");
                Physics();
            }
            foreach (MonoBehaviour behaviour in StartNew())
                Call(behaviour, "Update");
            foreach (GameObject gameObject in objects.Where(o => o.destroyed).ToList())
            {
                gameObject.transform.parent = null;
                objects.Remove(gameObject);
            }
        }

        // Calls Awake, then Start, on the scripts that have not run yet, and returns all live scripts.
        static List<MonoBehaviour> StartNew()
        {
            // Awake runs here, just before Start, in the first frame the object is live. Unity
            // instead calls Awake as soon as a script is added or its active object is
            // instantiated.
            List<MonoBehaviour> fresh = Live<MonoBehaviour>().Where(b => !b.started).ToList();
            foreach (MonoBehaviour behaviour in fresh)
            {
                behaviour.started = true;
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in fresh)
                Call(behaviour, "Start");
            return Live<MonoBehaviour>();
        }

        static List<T> Live<T>() where T : Component
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();
        }

        // Bodies move by their velocity; circles that begin to overlap tell both objects' scripts.
        static void Physics()
        {
            foreach (Rigidbody2D body in Live<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            List<Collider2D> colliders = Live<Collider2D>();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Any two live circles trigger, with or without a Rigidbody2D, and only
                    // OnTriggerEnter2D is sent. Unity needs a Rigidbody2D on one of them and also
                    // sends stay and exit messages.
                    if (Vector2.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                        continue;
                    touching.Add((a, b));
                    if (contacts.Contains((a, b)))
                        continue;
                    foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Call(behaviour, "OnTriggerEnter2D", b);
                    foreach (MonoBehaviour behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Call(behaviour, "OnTriggerEnter2D", a);
                }
            contacts = touching;
        }

        // The scripts' messages are private, so they are found by name.
        static void Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // DoNotWrapExceptions lets a script's exception escape Frame and skip the rest of that
            // frame. Unity logs the exception and goes on with the other scripts.
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Copy(original, parent);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // Takes effect at the end of the frame, with the object's children.
        public static void Destroy(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Transform child in gameObject.transform.children)
                Destroy(child.gameObject);
        }

        // A live copy of the object, its children and the serialized fields of its components.
        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localAngle = original.transform.localAngle;
            foreach (Component component in original.components.Skip(1))
            {
                Component clone = copy.AddComponent(component.GetType());
                // Field values are assigned as they stand. Unlike Unity, references to the
                // original's own components or children are not remapped to the copy, and arrays
                // and lists are shared rather than given to each copy.
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            field.SetValue(clone, field.GetValue(component));
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent here, unlike Unity.
            activeSelf = value;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    // Everything is 2D: a rotation is an angle in degrees about z, and a child's world position and
    // angle follow its parent's.
    public class Transform : Component
    {
        public Vector3 localPosition;
        internal float localAngle;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        // Setting the parent keeps the world position and angle.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                float worldAngle = angle;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                angle = worldAngle;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        float angle
        {
            get { return parentTransform == null ? localAngle : parentTransform.angle + localAngle; }
            set { localAngle = parentTransform == null ? value : value - parentTransform.angle; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + Turn(localPosition, parentTransform.angle); }
            set { localPosition = parentTransform == null ? value : Turn(value - parentTransform.position, -parentTransform.angle); }
        }

        public Quaternion rotation
        {
            get { return new Quaternion { angle = angle }; }
            set { angle = value.angle; }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, angle); }
            set { angle = value.z; }
        }

        public Vector3 localEulerAngles
        {
            get { return new Vector3(0, 0, localAngle); }
            set { localAngle = value.z; }
        }

        public Vector3 up
        {
            get { return Turn(new Vector3(0, 1, 0), angle); }
            set { angle = MathF.Atan2(-value.x, value.y) * 180 / MathF.PI; }
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            float cos = MathF.Cos(degrees * MathF.PI / 180), sin = MathF.Sin(degrees * MathF.PI / 180);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is cleared and built again at the start of the next frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.sceneToLoad = sceneBuildIndex;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
