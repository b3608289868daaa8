// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the game's scripts run on these.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken;
        internal bool _enabledCalled;
        internal bool _started;

        public GameObject gameObject { get { return _gameObject; } }

        public Transform transform { get { return _gameObject == null ? null : _gameObject.transform; } }

        public override string name
        {
            get { return _gameObject == null ? base.name : _gameObject.name; }
            set { if (_gameObject != null) _gameObject.name = value; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }

        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }

        public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                Host.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

        public void StopAllCoroutines() { Host.StopAllCoroutines(this); }

        public void Invoke(string methodName, float time) { Host.Invoke(this, methodName, time); }

        public void CancelInvoke(string methodName) { Host.CancelInvoke(this, methodName); }

        public bool IsInvoking(string methodName) { return Host.IsInvoking(this, methodName); }
    }

    /// <summary>A legacy animation: nothing moves headless; Play is logged.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip = new AnimationClip();

        /// <summary>
        /// Both Play overloads return true even when no such clip exists, where Unity returns false
        /// if the animation can't be played.
        /// </summary>
        public bool Play()
        {
            Debug.Log("Animation Play " + name);
            return true;
        }

        public bool Play(string clip)
        {
            Debug.Log("Animation Play " + name + " " + clip);
            return true;
        }

        public void Stop() { }
    }

    /// <summary>A camera: nothing is rendered headless; the game only moves it.</summary>
    public class Camera : Behaviour
    {
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    /// <summary>Particles: nothing is emitted headless; a play and a stop are logged.</summary>
    public class ParticleSystem : Component
    {
        /// <summary>
        /// withChildren is ignored by both methods; in Unity, true also plays or stops the child
        /// particle systems.
        /// </summary>
        public void Play(bool withChildren) { Debug.Log("Particles Play " + name); }

        public void Stop(bool withChildren) { Debug.Log("Particles Stop " + name); }
    }

    /// <summary>A physics body: there is no physics headless, so a force moves nothing.</summary>
    public class Rigidbody : Component
    {
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
    }

    /// <summary>A box that takes taps; disabled, it takes none.</summary>
    public class BoxCollider : Behaviour
    {
    }
}
