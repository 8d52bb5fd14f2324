// Stand-in for UnityEngine (engine core): ScriptableObject and TextAsset. CreateInstance calls the
// new object's Awake and OnEnable, as Unity does; so does loading one from Resources.
using System;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + (type == null ? "null" : type.Name) + " couldn't be created because it is not a ScriptableObject.");
                return null;
            }
            ScriptableObject so = (ScriptableObject)SerializedData.NewInstance(type);
            Messages.Call(so, "Awake");
            Messages.Call(so, "OnEnable");
            return so;
        }
    }

    /// <summary>A text file asset: {"type":"TextAsset","fields":{"text":"..."}} or a .txt/.bytes file in Resources.</summary>
    public class TextAsset : Object
    {
        [SerializeField] private string m_text;
        [SerializeField] private byte[] m_bytes;

        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            m_text = text;
        }

        internal TextAsset(byte[] bytes)
        {
            m_bytes = bytes;
        }

        public string text
        {
            get
            {
                if (!string.IsNullOrEmpty(m_text) || m_bytes == null || m_bytes.Length == 0)
                {
                    return m_text ?? string.Empty;
                }
                return Encoding.UTF8.GetString(m_bytes);
            }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
