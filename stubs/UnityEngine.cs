// Stands in for Unity's engine (UnityEngine, UnityEngine.SceneManagement) with only the members that the
// scripts, the example and the tests call. No physics, no drawing: the host sends every message.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity;
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color green => new(0, 1, 0, 1);
        public static Color red => new(1, 0, 0, 1);
        public static Color operator *(Color c, float f) => new(c.r * f, c.g * f, c.b * f, c.a * f);
    }

    public class GameObject
    {
        public static readonly List<GameObject> live = new(); // the loaded scene's, in the order they were made
        readonly List<Component> components = new();
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Array.ForEach(components, type => AddComponent(type));
            live.Add(this);
        }
        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// This stub only flips the flag, and the object still gets every message. In Unity, an
        /// inactive object gets no Update.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public static GameObject[] FindGameObjectsWithTag(string tag) => live.Where(o => o.tag == tag).ToArray();

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components.ToArray())
            {
                var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // In this stub, a message that no component takes is dropped silently. Unity's
                // default option logs an error.
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public bool enabled = true;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new();
        public Vector3 position;
        /// <summary>
        /// This stub only adds the transform to the new parent's list; the old parent keeps it and
        /// its position is unchanged. In Unity, SetParent also removes it from its old parent.
        /// </summary>
        public void SetParent(Transform parent) => parent.children.Add(this);
        public Transform Find(string name) => children.Find(child => child.gameObject.name == name);
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message) => Console.WriteLine(message);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // This stub makes an empty object with just a Transform. Unity's Instantiate copies
            // every component of the original.
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            return copy;
        }
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();
    }

    public class Collider2D : Component;

    public enum RigidbodyConstraints2D
    {
        None,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;
    }

    public class SpringJoint2D : Component
    {
        public float distance;
        public Rigidbody2D connectedBody;
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = { };
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class SpriteRenderer : Component;

    public class MeshRenderer : Component
    {
        public Material material = new();
    }

    public class Material
    {
        readonly Dictionary<string, Color> colors = new();
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors[name];
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 in this stub, where Unity gives the measured frame time.
        /// </summary>
        public const float deltaTime = 0.02f;
    }

    public static class Input
    {
        static HashSet<string> held = new(), heldBefore = new();
        public static void Hold(params string[] buttons)
        {
            heldBefore = held;
            held = new(buttons);
        }
        /// <summary>
        /// Gives only 1 or 0 in this stub, with no smoothing and no negative side as Unity's axes
        /// have.
        /// </summary>
        public static float GetAxis(string axisName) => held.Contains(axisName) ? 1 : 0;
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !heldBefore.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => heldBefore.Contains(buttonName) && !held.Contains(buttonName);
    }

    public static class Application
    {
        public static bool quitRequested;
        /// <summary>
        /// This stub only sets the flag the host loop reads; Unity closes the player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(int buildIndex);

    public static class SceneManager
    {
        static Scene active;
        public static int? requested; // for the host to build
        public static Scene GetActiveScene() => active;
        public static void LoadScene(int sceneBuildIndex)
        {
            // This stub empties the scene and switches at once, and builds nothing. In Unity,
            // LoadScene completes in the next frame.
            GameObject.live.Clear();
            active = new Scene(sceneBuildIndex);
            requested = sceneBuildIndex;
        }
    }
}
