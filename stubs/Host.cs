// Stand-in for what the Unity engine does with scenes and prefabs, for the example and the tests:
// the frame step, a builder that fills serialized fields, and the prefab registry.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Object> destroys = new List<Object>();
        internal static bool loading;
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (var b in behaviours.ToArray())
            {
                for (int i = 0; i < b.invokes.Count; i++)
                {
                    b.invokes[i] = (b.invokes[i].method, b.invokes[i].time - deltaTime);
                }
                foreach (var due in b.invokes.FindAll(i => i.time <= 0))
                {
                    if (b.invokes.Remove(due) && !b.destroyed) Call(b, due.method);
                }
                foreach (var c in b.coroutines.ToArray())
                {
                    // Each coroutine moves one step per Step, before Start and Update, whatever it
                    // yields; Unity honours yield instructions such as WaitForSeconds and resumes
                    // a plain yield after Update.
                    if (!b.destroyed && !c.MoveNext()) b.coroutines.Remove(c);
                }
            }
            foreach (var b in behaviours.ToArray())
            {
                if (b.destroyed) continue;
                if (!b.started) Call(b, "Start");
                b.started = true;
                Call(b, "Update");
            }
            DG.Tweening.DOTween.Step(deltaTime);
            foreach (var o in destroys.ToArray())
            {
                Destroy(o is GameObject go ? go.transform : o);
            }
            destroys.Clear();
        }

        public static void Reset()
        {
            behaviours.Clear();
            destroys.Clear();
            DG.Tweening.DOTween.Clear();
        }

        static void Destroy(Object o)
        {
            o.destroyed = true;
            if (!(o is Transform t)) return;
            t.gameObject.destroyed = true;
            t.gameObject.components.ForEach(c => c.destroyed = true);
            behaviours.RemoveAll(b => b.destroyed);
            t.children.ForEach(Destroy);
        }

        static void Call(MonoBehaviour b, string method) => b.GetType().GetMethod(method, All)?.Invoke(b, null);

        public static T Add<T>(GameObject go) where T : Component => (T)Fill(go.AddComponent(typeof(T)));

        static Component Fill(Component c)
        {
            foreach (var f in c.GetType().GetFields(All))
            {
                var t = f.FieldType;
                // Null reference fields get a newly built child object here, where Unity leaves an
                // unassigned field null.
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null) continue;
                if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) continue;
                var child = new GameObject(f.Name);
                child.transform.SetParent(c.transform);
                f.SetValue(c, t == typeof(GameObject) ? child : typeof(Transform).IsAssignableFrom(t) ? child.transform : Fill(child.AddComponent(t)));
            }
            return c;
        }
    }
}
