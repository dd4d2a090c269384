// Stand-in for UnityEngine.Events (UnityAction, UnityEventBase, UnityEvent, UnityEvent<T0>): listeners added at run time, and
// persistent calls (what the editor wires in a scene or prefab: a target object and a method name) that survive Instantiate.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    class PersistentCall
    {
        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_MethodName;
        [SerializeField] internal bool m_Dynamic;
        [SerializeField] internal bool m_HasArgument;
        [SerializeField] internal bool m_BoolArgument;
        [SerializeField] internal int m_IntArgument;
        [SerializeField] internal float m_FloatArgument;
        [SerializeField] internal string m_StringArgument;
        [SerializeField] internal Object m_ObjectArgument;
        [SerializeField] internal string m_ArgumentType;

        internal void Invoke(object eventArgument)
        {
            if (m_Target == null)
            {
                return;
            }
            object[] args = new object[0];
            if (m_HasArgument)
            {
                args = new object[] { Argument() };
            }
            else if (m_Dynamic)
            {
                args = new object[] { eventArgument };
            }
            MethodInfo m = null;
            for (Type t = m_Target.GetType(); t != null && m == null; t = t.BaseType)
            {
                foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = c.GetParameters();
                    if (c.Name == m_MethodName && ps.Length == args.Length && (args.Length == 0 || args[0] == null || ps[0].ParameterType.IsInstanceOfType(args[0])))
                    {
                        m = c;
                        break;
                    }
                }
            }
            if (m == null)
            {
                throw new MissingMethodException(m_Target.GetType().Name, m_MethodName);
            }
            try
            {
                m.Invoke(m_Target, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        object Argument()
        {
            switch (m_ArgumentType)
            {
                case "bool": return m_BoolArgument;
                case "int": return m_IntArgument;
                case "float": return m_FloatArgument;
                case "string": return m_StringArgument;
                default: return m_ObjectArgument;
            }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // Editor wiring, for the host's scene builders: a method of a scene or prefab object, kept by target and name,
        // so that a clone's call goes to the clone's own component (as UnityEventTools.AddPersistentListener does).
        public void AddPersistentListener(UnityAction call)
        {
            m_PersistentCalls.Add(NewCall(call));
        }

        // The same, with a fixed argument (bool, int, float, string or an engine object), e.g. GameObject.SetActive(false).
        public void AddPersistentListener<T>(UnityAction<T> call, T argument)
        {
            PersistentCall p = NewCall(call);
            p.m_HasArgument = true;
            object a = argument;
            if (a is bool b)
            {
                p.m_ArgumentType = "bool";
                p.m_BoolArgument = b;
            }
            else if (a is int i)
            {
                p.m_ArgumentType = "int";
                p.m_IntArgument = i;
            }
            else if (a is float f)
            {
                p.m_ArgumentType = "float";
                p.m_FloatArgument = f;
            }
            else if (typeof(T) == typeof(string))
            {
                p.m_ArgumentType = "string";
                p.m_StringArgument = (string)a;
            }
            else if (typeof(Object).IsAssignableFrom(typeof(T)))
            {
                p.m_ArgumentType = "object";
                p.m_ObjectArgument = (Object)a;
            }
            else
            {
                throw new ArgumentException("A persistent call's argument must be a bool, int, float, string or engine object");
            }
            m_PersistentCalls.Add(p);
        }

        internal void AddDynamicCall(Delegate call)
        {
            PersistentCall p = NewCall(call);
            p.m_Dynamic = true;
            m_PersistentCalls.Add(p);
        }

        static PersistentCall NewCall(Delegate call)
        {
            Object target = call.Target as Object;
            if (target == null)
            {
                throw new ArgumentException("A persistent call needs a method of an engine object (not a lambda or a static method)");
            }
            return new PersistentCall { m_Target = target, m_MethodName = call.Method.Name };
        }

        internal void InvokePersistent(object eventArgument)
        {
            foreach (PersistentCall p in m_PersistentCalls.ToArray())
            {
                p.Invoke(eventArgument);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction a in calls.ToArray())
            {
                a();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        // Editor wiring of a method that takes the event's value (a "dynamic" call).
        public void AddPersistentListener(UnityAction<T0> call)
        {
            AddDynamicCall(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> a in calls.ToArray())
            {
                a(arg0);
            }
        }
    }
}
