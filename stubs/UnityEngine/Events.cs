// Stand-in for UnityEngine.Events: a UnityEvent calls the calls wired in a prefab or scene (kept and
// remapped by Instantiate), then the listeners added at run time (not copied, as in the engine).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;

        internal void Invoke()
        {
            if (!target) return;
            var m = target.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .First(x => x.Name == methodName && x.GetParameters().Length == (argument == null ? 0 : 1));
            var args = argument == null ? null : new[] { Convert.ChangeType(argument, m.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
            m.Invoke(target, args);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<UnityAction> listeners = new List<UnityAction>();
        public void RemoveAllListeners() => listeners.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var c in persistentCalls.ToList()) c.Invoke();
            foreach (var l in listeners.ToList()) l();
        }
    }
}
