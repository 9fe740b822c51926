// Stand-in for the Unity engine (UnityEngine): camera, renderers, physics, animation, input as plain state.
// No rendering, no physics simulation (a raycast hits nothing, no collision or trigger message is sent), no animation.
// Camera.main is the first enabled camera tagged "MainCamera", else (scenes here are not written, so nothing is tagged)
// the first enabled camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                var cameras = Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToList();
                return cameras.FirstOrDefault(c => c.gameObject.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
            }
        }

        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }

        public float nearClipPlane { set => m_NearClipPlane = value; }

        public float farClipPlane { get; set; }

        private float aspect => (float)Screen.width / Screen.height;

        // Perspective projection from position, rotation, fieldOfView and the screen's aspect.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var d = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * d.z;
            return h == 0f ? new Vector3(0.5f, 0.5f, d.z) : new Vector3(0.5f + d.x / (2f * h * aspect), 0.5f + d.y / (2f * h), d.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
            var local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            var origin = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            return new Ray(origin, origin - transform.position);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material m_Material;

        /// <summary>
        /// This auto property defaults to false, while a Unity Renderer starts enabled.
        /// </summary>
        public bool enabled { get; set; }

        public Material material { get => m_Material ?? (m_Material = new Material()); set => m_Material = value; }
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }

    public class Collider : Component
    {
        /// <summary>
        /// Defaults to false here, whereas a Unity Collider starts enabled.
        /// </summary>
        public bool enabled { get; set; }

        /// <summary>
        /// Get-only and always false here, while Unity lets code set isTrigger.
        /// </summary>
        public bool isTrigger { get; }
    }

    public class SphereCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Defaults to false, whereas a Unity Rigidbody uses gravity by default.
        /// </summary>
        public bool useGravity { get; set; }

        public Vector3 velocity { get; set; }

        public Vector3 position { get => transform.position; set => transform.position = value; }

        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void MovePosition(Vector3 position) => transform.position = position;

        public void MoveRotation(Quaternion rot) => transform.rotation = rot;

        /// <summary>
        /// Does nothing here, so velocity stays unchanged, while Unity's AddForce changes the
        /// body's velocity.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
        }
    }

    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point, Collider thisCollider)
        {
            this.point = point;
            this.thisCollider = thisCollider;
            normal = Vector3.zero;
        }

        public Vector3 point { get; }

        public Vector3 normal { get; }

        public Collider thisCollider { get; }
    }

    public class Collision
    {
        internal Collision(GameObject gameObject, ContactPoint contact)
        {
            this.gameObject = gameObject;
            contacts = new[] { contact };
        }

        public ContactPoint[] contacts { get; }

        public GameObject gameObject { get; }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction { get; set; }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; }

        public float distance { get; }

        public Transform transform { get; }
    }

    // Unity's built-in layers; any other name gets the next free layer from 8 on, the same number each time it is asked.
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> _layers = new Dictionary<string, int>();

        public static int NameToLayer(string layerName)
        {
            if (_layers.Count == 0)
            {
                foreach (var (name, index) in new[] { ("Default", 0), ("TransparentFX", 1), ("Ignore Raycast", 2), ("Water", 4), ("UI", 5) }) _layers[name] = index;
            }
            // For a name it does not know, Unity returns -1, but here the name gets a new number:
            // the first such name gets 8 + 5 - 5 = 8, the next gets 9, and the number is capped at
            // 31.
            if (!_layers.TryGetValue(layerName, out var layer)) _layers[layerName] = layer = Math.Min(31, 8 + _layers.Count - 5);
            return layer;
        }
    }

    public struct Plane
    {
        private readonly Vector3 _normal;
        private readonly float _distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            _normal = inNormal.normalized;
            _distance = -Vector3.Dot(_normal, inPoint);
        }

        public bool GetSide(Vector3 point) => Vector3.Dot(_normal, point) + _distance > 0f;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1) => false;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = default;
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = default;
            return false;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = -1) => false;

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = -1)
        {
            hitInfo = default;
            return false;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) => new Collider[0];
    }

    public enum HumanBodyBones
    {
        LeftHand = 17,
        RightHand = 18
    }

    public enum AvatarIKGoal
    {
        LeftHand = 2,
        RightHand = 3
    }

    /// <summary>
    /// Every Animator call is a no-op here: parameters, triggers, layer weights and IK goals are
    /// not stored.
    /// </summary>
    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value)
        {
        }

        public void SetFloat(string name, float value)
        {
        }

        public void SetTrigger(string name)
        {
        }

        public void ResetTrigger(string name)
        {
        }

        public void Play(string stateName)
        {
        }

        public void Rebind()
        {
        }

        public void SetLookAtWeight(float weight, float bodyWeight = 0f, float headWeight = 1f, float eyesWeight = 0f, float clampWeight = 0.5f)
        {
        }

        public void SetLookAtPosition(Vector3 lookAtPosition)
        {
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
        }

        /// <summary>
        /// Always null here, whereas Unity returns the bone's Transform on a humanoid avatar.
        /// </summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) => null;

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition)
        {
        }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value)
        {
        }

        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation)
        {
        }

        public void SetIKRotationWeight(AvatarIKGoal goal, float value)
        {
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }

        public static bool visible { get; set; } = true;
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1920 by 1080 here, while Unity reports the actual window or display size.
        /// </summary>
        public static int width => 1920;

        public static int height => 1080;
    }

    public class LocationService
    {
        public void Start()
        {
        }
    }

    public static class Input
    {
        public static LocationService location { get; } = new LocationService();
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    // Pings answer at once: the servers here live in the same process. The time is 0 unless a stand-in server in this
    // assembly sets Answer (address -> milliseconds).
    public sealed class Ping
    {
        internal static Func<string, int> Answer = address => 0;
        private readonly string _address;

        public Ping(string address)
        {
            _address = address;
        }

        public bool isDone => true;

        public int time => Answer(_address);
    }

    public enum SystemLanguage
    {
        English,
        Russian
    }
}
