// Stands in for the Unity engine: UnityEngine.Animator, which here only keeps its controller and the
// parameters the scripts set (no states, no clips).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController controller;
        public float speed = 1f;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        // A different controller starts with its own (default) parameter values, as in Unity.
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set { if (value != controller) parameters.Clear(); controller = value; }
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }

        public bool GetBool(string name) { return Get(name, false); }
        public int GetInteger(string name) { return Get(name, 0); }
        public float GetFloat(string name) { return Get(name, 0f); }

        T Get<T>(string name, T otherwise)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is T ? (T)v : otherwise;
        }
    }
}
