// Stand-in for the Unity engine: what the scripts, the example and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Numerics = System.Numerics;

namespace UnityEngine {
/// <summary>
/// Destroy removes the object from the scene at once and does nothing for a component. Unity
/// instead destroys either kind, and it waits until after the current frame's update.
/// </summary>
public class Object {
    public string name;

    // Only whole objects: they leave the scene.
    public static void Destroy(Object obj) { Engine.objects.Remove(obj as GameObject); }
}

public class GameObject : Object {
    private List<Component> components = new List<Component>();
    internal bool started;
    public Transform transform;

    public GameObject(string name) {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
    public T GetComponent<T>() where T : Component { return GetComponents<T>().FirstOrDefault(); }
    public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

    private Component AddComponent(Type type) {
        // What the script requires comes first.
        foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (!components.Exists(require.type.IsInstanceOfType))
                AddComponent(require.type);
        Component component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    // Calls each component's method of that name, whatever its access.
    public void SendMessage(string methodName, object value = null) {
        foreach (Component component in GetComponents<Component>()) {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(component, value == null ? null : new object[] { value });
        }
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
    public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
}

public class Behaviour : Component {
}

public class MonoBehaviour : Behaviour {
}

public class RequireComponent : Attribute {
    public Type type;

    public RequireComponent(Type type) {
        this.type = type;
    }
}

public class Transform : Component {
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Transform parent;

    public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
    public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }

    // Placed from the parent once; it does not follow it.
    public Vector3 localPosition { set { position = parent.position + parent.rotation * value; } }

    public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }
}

public class Camera : Behaviour {
    // Set by the host.
    public static Camera main;
}

// The scene, and one frame of the engine's loop for the host to run.
public static class Engine {
    public static List<GameObject> objects = new List<GameObject>();

    public static void Frame(float deltaTime) {
        Time.deltaTime = deltaTime;
        GameObject[] scene = objects.ToArray();
        Send(Array.FindAll(scene, o => !o.started), "Start");
        Send(scene, "Update");
        Send(scene, "Step");
        Send(scene, "OnGUI");
    }

    private static void Send(GameObject[] scene, string message) {
        foreach (GameObject gameObject in scene)
            // What was destroyed meanwhile gets nothing.
            if (objects.Contains(gameObject)) {
                gameObject.started = true;
                try {
                    gameObject.SendMessage(message);
                }
                catch (TargetInvocationException e) {
                    // As in the engine, it is logged and the frame goes on.
                    Console.WriteLine(e.InnerException);
                }
            }
    }
}

#pragma warning disable 660, 661 // == alone is compared.
public struct Vector3 {
    public static readonly Vector3 zero = new Vector3(0, 0, 0), up = new Vector3(0, 1, 0), down = new Vector3(0, -1, 0);
    public float x, y, z;

    public Vector3(float x, float y, float z) {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public float sqrMagnitude { get { return x * x + y * y + z * z; } }
    public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
    public Vector3 normalized { get { return magnitude > 1e-5f ? this * (1 / magnitude) : zero; } }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return (Numerics.Vector3)a + (Numerics.Vector3)b; }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return (Numerics.Vector3)a - (Numerics.Vector3)b; }
    public static Vector3 operator *(Vector3 a, float d) { return (Numerics.Vector3)a * d; }
    public static Vector3 operator *(float d, Vector3 a) { return a * d; }
    public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
    public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
    public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    public static implicit operator Numerics.Vector3(Vector3 v) { return new Numerics.Vector3(v.x, v.y, v.z); }
    public static implicit operator Vector3(Numerics.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
}

public struct Quaternion {
    public static readonly Quaternion identity = new Quaternion(Numerics.Quaternion.Identity);
    private Numerics.Quaternion value;

    private Quaternion(Numerics.Quaternion value) {
        this.value = value;
    }

    // Degrees, turned about z, then x, then y.
    public static Quaternion Euler(Vector3 euler) {
        Vector3 e = euler * ((float)Math.PI / 180);
        return new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(e.y, e.x, e.z));
    }

    // Turns z to forward; CreateWorld turns -z to the given direction.
    public static Quaternion LookRotation(Vector3 forward) {
        return new Quaternion(Numerics.Quaternion.CreateFromRotationMatrix(
            Numerics.Matrix4x4.CreateWorld(Numerics.Vector3.Zero, forward * -1, Numerics.Vector3.UnitY)));
    }

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
        return new Quaternion(Numerics.Quaternion.Lerp(a.value, b.value, Math.Clamp(t, 0, 1)));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.value * b.value); }
    public static Vector3 operator *(Quaternion a, Vector3 v) { return Numerics.Vector3.Transform(v, a.value); }
}

public static class Mathf {
    public static float Ceil(float f) { return (float)Math.Ceiling(f); }
}

public static class Random {
    private static System.Random random = new System.Random();

    public static int Range(int min, int max) { return random.Next(min, max); }
}

public struct Rect {
    public float x, y;

    /// <summary>
    /// Width and height are dropped here, unlike Unity's Rect, which keeps them.
    /// </summary>
    public Rect(float x, float y, float width, float height) {
        this.x = x;
        this.y = y;
    }
}

public struct Ray {
    public Vector3 origin, direction;

    public Ray(Vector3 origin, Vector3 direction) {
        this.origin = origin;
        this.direction = direction;
    }
}

public struct RaycastHit {
}

// The ground is the plane y = 0 over a square arena about the origin; there is no contact detection.
public static class Physics {
    internal const float gravity = -9.81f, arenaHalfWidth = 10;

    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
        // The hit is always left empty, unlike Unity, which fills in the point, distance and
        // collider struck.
        hit = new RaycastHit();
        float distance = -ray.origin.y / ray.direction.y;
        return distance >= 0 && distance <= maxDistance && OverArena(ray.origin + ray.direction * distance);
    }

    internal static bool OverArena(Vector3 point) {
        return Math.Abs(point.x) <= arenaHalfWidth && Math.Abs(point.z) <= arenaHalfWidth;
    }
}

public class Rigidbody : Component {
    public Vector3 velocity;
    /// <summary>
    /// Nothing reads detectCollisions, and it starts false, whereas Unity's starts true.
    /// </summary>
    public bool isKinematic, detectCollisions;

    // As for mass 1, over one frame.
    public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }

    // The physics step: under gravity, onto the ground or past it.
    private void Step() {
        if (isKinematic)
            return;
        velocity.y += Physics.gravity * Time.deltaTime;
        Vector3 next = transform.position + velocity * Time.deltaTime;
        if (transform.position.y >= 0 && next.y < 0 && Physics.OverArena(next)) {
            next.y = 0;
            velocity.y = 0;
        }
        transform.position = next;
    }
}

public class Collider : Component {
}

public class Collision {
    public Vector3 relativeVelocity;
    public GameObject gameObject;
}

public static class Time {
    public static float deltaTime;
}

// What the host pressed this frame.
public static class Input {
    public static Dictionary<string, float> axes = new Dictionary<string, float>();
    public static List<KeyCode> keysDown = new List<KeyCode>();

    public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

    public static float GetAxis(string axisName) {
        float value;
        // An axis the host never set reads 0 here, unlike Unity, which throws for an axis not set
        // up in its input settings.
        axes.TryGetValue(axisName, out value);
        return value;
    }
}

public enum KeyCode {
    Escape
}

// What the scripts ask of the host.
public static class Application {
    public static string levelToLoad;
    public static bool quitting;

    public static void LoadLevel(string name) { levelToLoad = name; }
    public static void Quit() { quitting = true; }
}

public class AudioClip : Object {
}

// Sound and labels are written to the console.
public class AudioSource : Behaviour {
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Console.WriteLine("Sound: " + clip.name); }
}

public class Animator : Behaviour {
    private Dictionary<string, object> parameters = new Dictionary<string, object>();

    public void SetFloat(string name, float value) { parameters[name] = value; }
    public void SetBool(string name, bool value) { parameters[name] = value; }
    /// <summary>
    /// A bool never set throws KeyNotFoundException here, whereas Unity logs a warning and returns
    /// false. Setting any name also adds it here, while Unity knows only the parameters declared on
    /// the controller.
    /// </summary>
    public bool GetBool(string name) { return (bool)parameters[name]; }
}

public class Texture : Object {
}

public class Font : Object {
}

public static class Screen {
    /// <summary>
    /// These are fixed at 1280 by 720 whatever the host's window, unlike Unity, which reports the
    /// real screen size.
    /// </summary>
    public static int width = 1280, height = 720;
}

public static class GUI {
    public static GUISkin skin = new GUISkin();

    public static void Label(Rect position, string text, GUIStyle style = null) {
        // The style is ignored here, where Unity draws the label with it.
        Console.WriteLine("Label at " + position.x + ", " + position.y + ": " + text);
    }
}

public class GUISkin {
    private Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

    public GUIStyle GetStyle(string styleName) {
        if (!styles.ContainsKey(styleName))
            styles[styleName] = new GUIStyle();
        return styles[styleName];
    }
}

public class GUIStyle {
    public TextAnchor alignment;
    public Font font;
    public int fontSize;
}

public enum TextAnchor {
    UpperCenter
}
}
