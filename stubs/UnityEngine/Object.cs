// Stand-in for UnityEngine.Object, written for this project (Dinocide scripts on .NET); not Unity's code.
// Names, destroy at the end of the frame, == null after destroy, Instantiate (clones a GameObject with its
// components and children; [Serializable] classes they hold are copied), DontDestroyOnLoad and FindObjectOfType(s) over the live objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int lastInstanceId;

        private readonly int instanceId = System.Threading.Interlocked.Increment(ref lastInstanceId);

        private string objectName = string.Empty;

        internal bool IsDestroyed { get; set; }

        public virtual string name
        {
            get { return this.objectName; }
            set { this.objectName = value; }
        }

        public HideFlags hideFlags { get; set; }

        internal int GetInstanceID()
        {
            return this.instanceId;
        }

        public override string ToString()
        {
            // This uses the short type name, so a GameObject named Cube reads "Cube (GameObject)",
            // while Unity gives the full type name, "Cube (UnityEngine.GameObject)".
            return this.name + " (" + this.GetType().Name + ")";
        }

        public override int GetHashCode()
        {
            return this.instanceId;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && this.IsDestroyed);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            var xNull = IsNull(x);
            var yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }

            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        private static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.IsDestroyed;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float delay)
        {
            if (IsNull(obj))
            {
                return;
            }

            FrameLoop.ScheduleDestroy(obj, Time.time + delay);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                FrameLoop.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var gameObject = target as GameObject ?? (target as Component)?.gameObject;
            if (gameObject != null)
            {
                // A child object marks its root here, while Unity logs a warning that
                // DontDestroyOnLoad only works for root GameObjects.
                gameObject.transform.root.gameObject.IsDontDestroyOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>()
            where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        private static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>()
            where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        private static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var gameObject in GameObject.All.ToArray())
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }

                if (type.IsInstanceOfType(gameObject))
                {
                    found.Add(gameObject);
                }

                found.AddRange(gameObject.Components.Where(
                                   c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)));
            }

            return found.ToArray();
        }

        public static T Instantiate<T>(T original)
            where T : Object
        {
            return (T)Clone(original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation)
            where T : Object
        {
            return (T)Clone(original, position, rotation);
        }

        private static GameObject RootOf(Object clone)
        {
            return clone as GameObject ?? ((Component)clone).gameObject;
        }

        private static Object Clone(Object original, Vector3? position = null, Quaternion? rotation = null)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)CreateInstance(original.GetType());
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var sourceObject = RootOf(original);
            var map = new Dictionary<object, object>();
            var cloneObject = CloneHierarchy(sourceObject, map);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }

                // a button's listeners set on the object being copied (the editor's) call the copy's components
                (pair.Key as UI.Button)?.onClick.CopyListeners(((UI.Button)pair.Value).onClick, map);
            }

            cloneObject.name = sourceObject.name + "(Clone)";
            if (position.HasValue)
            {
                cloneObject.transform.position = position.Value;
            }

            if (rotation.HasValue)
            {
                cloneObject.transform.rotation = rotation.Value;
            }

            cloneObject.ActivateClone();
            return original is GameObject ? cloneObject : (Object)map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name, source.transform.GetType(), true);
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.SetActiveSelfSilently(source.activeSelf);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.hideFlags = source.hideFlags;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (var component in source.Components)
            {
                if (component is Transform)
                {
                    continue;
                }

                var copy = (Component)CreateInstance(component.GetType());
                clone.Attach(copy);
                map[component] = copy;
            }

            foreach (Transform child in source.transform)
            {
                var childClone = CloneHierarchy(child.gameObject, map);
                childClone.transform.SetParent(clone.transform, false);
            }

            return clone;
        }

        private static object CreateInstance(Type type)
        {
            return Activator.CreateInstance(type, true);
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (var type = source.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                if (type == typeof(Component) || type == typeof(MonoBehaviour) || type == typeof(Transform))
                {
                    continue;
                }

                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                                                     | BindingFlags.DeclaredOnly))
                {
                    var isSerialized = type.Assembly == typeof(Object).Assembly || field.IsPublic
                                       || field.IsDefined(typeof(SerializeField), true);
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || !isSerialized)
                    {
                        continue;
                    }

                    field.SetValue(target, Remap(field.GetValue(source), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            // A null field stays null in the clone here, while Unity fills a null field of a
            // [Serializable] class with a new instance.
            if (value == null)
            {
                return null;
            }

            if (map.TryGetValue(value, out var mapped))
            {
                return mapped;
            }

            // a serializable class of the game's (a character's data...) is held by value: the clone gets its own copy
            var valueType = value.GetType();
            if (valueType.IsClass && !(value is Object) && valueType.IsDefined(typeof(SerializableAttribute), false)
                && valueType.Assembly != typeof(object).Assembly)
            {
                var own = CreateInstance(valueType);
                // Storing the copy in the map means two fields that held one instance share one
                // copy in the clone, while Unity's serializer gives each field its own copy.
                map[value] = own;
                CopyFields(value, own, map);
                return own;
            }

            if (value is Array array && array.GetType().GetElementType() is Type elementType
                && typeof(Object).IsAssignableFrom(elementType))
            {
                var copy = Array.CreateInstance(elementType, array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }

                return copy;
            }

            if (value is IList list && value.GetType().IsGenericType
                && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(Remap(item, map));
                }

                return copy;
            }

            // Anything else comes back as the same reference, so an int[] or a Dictionary field is
            // shared by the original and the clone. Unity gives the clone its own array, and it
            // leaves any field it cannot serialize, such as a Dictionary, at its initial value.
            return value;
        }
    }
}
